// Stand-ins for ABP packages that are not served: Volo.Abp.Data, Volo.Abp.EventBus,
// Volo.Abp.EntityFrameworkCore and Volo.Abp.AuditLogging.EntityFrameworkCore, with the members that
// PacsDbContext uses.
using System;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EventBus;

namespace Volo.Abp.Data
{
    public class ConnectionStringNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }
}

namespace Volo.Abp.EventBus
{
    public class OutgoingEventRecord { public Guid Id { get; set; } }
    public class IncomingEventRecord { public Guid Id { get; set; } }
}

namespace Volo.Abp.EntityFrameworkCore
{
    /// <summary>
    /// Adds nothing to DbContext here, unlike ABP's AbpDbContext, which also applies its data
    /// filters, auditing and entity events.
    /// </summary>
    public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options)
        where TDbContext : DbContext;
}

namespace Volo.Abp.EntityFrameworkCore.DistributedEvents
{
    public interface IHasEventOutbox { DbSet<OutgoingEventRecord> OutgoingEvents { get; set; } }
    public interface IHasEventInbox { DbSet<IncomingEventRecord> IncomingEvents { get; set; } }
}

namespace Volo.Abp.EntityFrameworkCore.Modeling
{
    public static class EventBoxModelBuilderExtensions
    {
        public static void ConfigureEventOutbox(this ModelBuilder b) => b.Entity<OutgoingEventRecord>().ToTable("AbpEventOutbox");
        public static void ConfigureEventInbox(this ModelBuilder b) => b.Entity<IncomingEventRecord>().ToTable("AbpEventInbox");
    }
}

namespace Volo.Abp.AuditLogging.EntityFrameworkCore
{
    public class AuditLog { public Guid Id { get; set; } }

    public static class AuditLoggingModelBuilderExtensions
    {
        public static void ConfigureAuditLogging(this ModelBuilder b) => b.Entity<AuditLog>().ToTable("AbpAuditLogs");
    }
}
