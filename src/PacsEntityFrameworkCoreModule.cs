/*
 * ABP module that registers PacsDbContext with the Npgsql provider, reading the connection string
 * from configuration under the name that PacsDbContext declares through its ConnectionStringName
 * attribute.
 */
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Data;
using Volo.Abp.Modularity;

namespace Melteria.Pacs.EntityFrameworkCore;

public class PacsEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var configuration = context.Services.GetConfiguration();
        // The null-forgiving operator means that if PacsDbContext lacks the attribute, startup
        // fails here with a NullReferenceException.
        var name = typeof(PacsDbContext).GetCustomAttribute<ConnectionStringNameAttribute>()!.Name;
        context.Services.AddDbContext<PacsDbContext>(options => options.UseNpgsql(configuration.GetConnectionString(name)));
    }
}
