/*
 * Maps the PACS domain model and the distributed-event outbox and inbox tables onto one Entity
 * Framework Core context. Entity sets are exposed as DbSet properties. OnModelCreating marks
 * value-like types as owned, adds the outbox, inbox, PACS and audit-log mappings, and then lets
 * the ABP base class apply its own configuration.
 */
using Microsoft.EntityFrameworkCore;
using Melteria.Pacs.Domain.Filters;
using Melteria.Pacs.Reporting;
using Melteria.Shared.EntityFrameworkCore;
using Volo.Abp.AuditLogging.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore.Modeling;
using Volo.Abp.EntityFrameworkCore;
using System.Reflection.Metadata;
using Volo.Abp.EntityFrameworkCore.DistributedEvents;
using Volo.Abp.EventBus;

namespace Melteria.Pacs.EntityFrameworkCore;

/// <summary>
/// At runtime ABP resolves the connection string named Pacs for this context; the design-time
/// factory skips that lookup and passes its options in directly.
/// </summary>
[ConnectionStringName("Pacs")]
public class PacsDbContext : AbpDbContext<PacsDbContext>, IPacsDbContext, IHasEventOutbox, IHasEventInbox
{
    #region Distributed Events

    /// <summary>
    /// These two sets satisfy the IHasEventOutbox and IHasEventInbox contracts, so distributed
    /// events are stored in the same database as the PACS data.
    /// </summary>
    public DbSet<OutgoingEventRecord> OutgoingEvents { get; set; }
    public DbSet<IncomingEventRecord> IncomingEvents { get; set; }

    // Studies
    public DbSet<Study> Study { get; set; }
    public DbSet<Branch> Branch { get; set; }
    public DbSet<StudyStatusEnum> StudyStatsEnum { get; set; }
    public DbSet<Diagnosis> Diagnoses { get; set; }
    public DbSet<AutoAssignPerformingPhysician> AutoAssignPerformingPhysicians { get; set; }
    public DbSet<StudyReport> StudyReport { get; set; }
    public DbSet<Files> Files { get; set; }
    public DbSet<LocalUser> LocalUser { get; set; }
    public DbSet<UserFilter> UserFilters { get; set; }
    public DbSet<StudySubscription> StudySubscriptions { get; set; }
    public DbSet<StudyArrivalSubscription> StudyArrivalSubscriptions { get; set; }
    public DbSet<StudyConsult> StudyConsults { get; set; }
    public DbSet<PacsBackupChangeQueueEntry> PacsBackupChangeQueue { get; set; }
    public DbSet<PacsBackupRowChangeQueueEntry> PacsBackupRowChangeQueue { get; set; }
    public DbSet<PacsReplicationState> PacsReplicationState { get; set; }
    public DbSet<StudyRetrievalRequest> StudyRetrievalRequests { get; set; }
    #endregion

    public PacsDbContext(DbContextOptions<PacsDbContext> options)
        : base(options)
    {

    }
     

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // Owned types are declared before any other mapping, so when ConfigurePacs or convention
        // discovery reaches them through navigations they become parts of their owner rather than
        // standalone entities.
        builder.Owned<StudyFile>();
        builder.Owned<StudyDiagnosis>();
        builder.Owned<ReportVersion>();
        builder.Owned<StudyReadOnlyMetaData>();
        builder.Owned<SuspendedData>();
        builder.Owned<StudyLog>();
        builder.Owned<LocalUserLog>();
        builder.Owned<BranchLog>();

        builder.ConfigureEventOutbox();
        builder.ConfigureEventInbox();
        builder.ConfigurePacs();

        builder.ConfigureAuditLogging();
        // The ABP base configuration runs last, after every entity and owned type above has been
        // registered.
        base.OnModelCreating(builder);
    }

}
