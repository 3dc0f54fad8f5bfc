/*
 * xUnit tests that drive configuration through process environment variables. The first class
 * builds contexts with PacsDbContextFactory after enabling Consul and checks which connection
 * string wins: a value stored in Consul, or the environment's when Consul cannot be reached. The
 * second starts the ABP module against a PostgreSQL database named uniquely for each test, then
 * either runs the migrator or writes entities and reads them back.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Consul;
using Melteria.Pacs.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Xunit;

// The tests set process-wide environment variables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melteria.Pacs.EntityFrameworkCore;

public class PacsDbContextFactoryTests
{
    /// <summary>
    /// Baseline connection string placed in the environment; it is expected back whenever Consul
    /// supplies nothing.
    /// </summary>
    const string FromEnvironment = "Host=localhost;Database=FromEnvironment";

    /// <summary>
    /// Sets the default connection string, enables Consul at the given host and returns the
    /// connection string of a context built with no arguments; a null host deletes Consul__Host,
    /// since setting an environment variable to null removes it.
    /// </summary>
    static string? CreatedConnectionStringWithConsulAt(string? consulHost)
    {
        Environment.SetEnvironmentVariable("ConnectionStrings__Default", FromEnvironment);
        Environment.SetEnvironmentVariable("Consul__Enabled", "true");
        Environment.SetEnvironmentVariable("Consul__Host", consulHost);
        using var context = new PacsDbContextFactory().CreateDbContext([]);
        return context.Database.GetConnectionString();
    }

    [Fact]
    public async Task Consul_key_of_the_service_and_environment_overrides_the_environment()
    {
        var json = """{"ConnectionStrings":{"Default":"Host=consul"}}""";
        // The key pairs the service name pacs-test with environment Test, matching the two
        // variables set below; a ConsulClient with default settings needs an agent at its default
        // address.
        await new ConsulClient().KV.Put(new KVPair("pacs-test/appsettings.Test.json") { Value = Encoding.UTF8.GetBytes(json) });
        Environment.SetEnvironmentVariable("Consul__Service", "pacs-test");
        Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", "Test");

        // Passing null removes Consul__Host from the environment.
        Assert.Equal("Host=consul", CreatedConnectionStringWithConsulAt(null));
    }

    [Fact]
    public void Unreachable_Consul_is_reported_on_stderr_and_the_environment_stands()
    {
        var error = new StringWriter();
        // Captures everything written to standard error from here on so the message can be
        // checked.
        Console.SetError(error);

        // Nothing should be listening on port 1 of localhost, so the Consul read fails and the
        // environment value must remain.
        Assert.Equal(FromEnvironment, CreatedConnectionStringWithConsulAt("http://localhost:1"));
        Assert.Contains("Error loading configuration from Consul", error.ToString());
    }
}

public class PacsEntityFrameworkCoreModuleTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets a fresh Guid, formatted with N as 32
    /// hex digits without hyphens, and thus its own database.
    /// </summary>
    readonly string _pacs = $"Host=localhost;Username=postgres;Password=postgres;Database=pacs_test_{Guid.NewGuid():N}";

    async Task<IAbpApplicationWithInternalServiceProvider> StartApplicationAsync()
    {
        // Set before the application is created, because the module reads the connection string
        // while its services are configured.
        Environment.SetEnvironmentVariable("ConnectionStrings__Pacs", _pacs);
        var application = await AbpApplicationFactory.CreateAsync<PacsEntityFrameworkCoreModule>();
        await application.InitializeAsync();
        return application;
    }

    [Fact]
    public async Task Migrator_migrates_the_database_of_the_Pacs_connection_string()
    {
        using var application = await StartApplicationAsync();
        await application.ServiceProvider.GetRequiredService<IPacsDbSchemaMigrator>().MigrateAsync();

        // A separate context built directly on the same connection string confirms that the
        // migrated database exists.
        using var context = new PacsDbContext(new DbContextOptionsBuilder<PacsDbContext>().UseNpgsql(_pacs).Options);
        Assert.True(context.Database.CanConnect());
    }

    [Fact]
    public async Task Context_stores_a_study_with_its_files_and_a_status_row_and_reads_them_back()
    {
        using var application = await StartApplicationAsync();
        // Writing in one scope and reading in another gives the read a new scoped context with
        // nothing tracked, so values come from the database.
        using var writeScope = application.ServiceProvider.CreateScope();
        var context = writeScope.ServiceProvider.GetRequiredService<PacsDbContext>();
        // Creates the schema straight from the model instead of running migrations.
        await context.Database.EnsureCreatedAsync();
        context.Study.Add(new Study { Files = [new(), new()] });
        context.StudyStatsEnum.Add(new StudyStatusEnum { Status = 3 });
        await context.SaveChangesAsync();

        using var readScope = application.ServiceProvider.CreateScope();
        context = readScope.ServiceProvider.GetRequiredService<PacsDbContext>();
        Assert.Equal(2, (await context.Study.SingleAsync()).Files.Count);
        Assert.Equal(3, (await context.StudyStatsEnum.SingleAsync()).Status);
    }
}
