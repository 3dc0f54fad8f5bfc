using Melteria.Pacs.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Melteria.Pacs.EntityFrameworkCore;

/// <summary>
/// Applies pending EF Core migrations to the database that PacsDbContext is bound to. It is
/// transient, so each resolution gets a new instance that holds the provider it was created with.
/// </summary>
public class EntityFrameworkCorePacsDbSchemaMigrator
    : IPacsDbSchemaMigrator, ITransientDependency
{
    private readonly IServiceProvider _serviceProvider;

    public EntityFrameworkCorePacsDbSchemaMigrator(
        IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Awaits the whole migration before returning. Any migration failure propagates to the caller.
    /// </summary>
    public async Task MigrateAsync()
    {
        /* We intentionally resolving the PacsDbContext
         * from IServiceProvider (instead of directly injecting it)
         * to properly get the connection string of the current tenant in the
         * current scope.
         */

        await _serviceProvider
            .GetRequiredService<PacsDbContext>()
            .Database
            .MigrateAsync()
            .ConfigureAwait(false);
    }
}
