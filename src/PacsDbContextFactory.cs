/*
 * Builds a PacsDbContext outside the running application, for Entity Framework Core design-time
 * tooling. CreateDbContext assembles configuration from appsettings.json and environment
 * variables, optionally layers a Consul key on top, and opens the context with Npgsql against the
 * Default connection string.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Configuration;
using System;
using System.IO;

namespace Melteria.Pacs.EntityFrameworkCore;

/* This class is needed for EF Core console commands
 * (like Add-Migration and Update-Database commands) */
public class PacsDbContextFactory : IDesignTimeDbContextFactory<PacsDbContext>
{
    static IConfigurationRoot BuildConfiguration()
    {
        var builder = new ConfigurationBuilder();

        // Puts Npgsql into its legacy timestamp mapping for the whole process before any options
        // are built.
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

        builder
            .SetBasePath(Directory.GetCurrentDirectory())
            .AddJsonFile("appsettings.json", optional: true)
            .AddEnvironmentVariables();

        // This first build only reads the Consul settings from the file and environment sources;
        // the same builder is extended and rebuilt below.
        IConfigurationRoot root = builder.Build();

        bool consulEnabled = root.GetValue<bool>("Consul:Enabled");

        if (consulEnabled)
        {
            string consulAddress = root.GetValue<string>("Consul:Host") ?? "http://localhost:8500";
            string consulService = root.GetValue<string>("Consul:Service")!;
            string environment = root.GetValue<string>("ASPNETCORE_ENVIRONMENT") ?? "Production";

            // For example, Service pacs with no environment value gives the key
            // pacs/appsettings.Production.json.
            string consulKeyPath = $"{consulService}/appsettings.{environment}.json";

            builder.AddConsul(
                consulKeyPath,
                options =>
                {
                    options.ConsulConfigurationOptions = cco =>
                    {
                        cco.Address = new Uri(consulAddress);
                    };

                    // Marked optional so that a missing key does not fail the build, and load
                    // errors are only written to standard error.
                    options.Optional = true;
                    options.ReloadOnChange = true;

                    options.OnLoadException = exContext =>
                    {
                        Console.Error.WriteLine("Error loading configuration from Consul: " + exContext.Exception.Message);
                    };
                });
        }

        // The Consul source was added last, so its values override matching keys from the file and
        // environment.
        return builder.Build();

    }

    public PacsDbContext CreateDbContext(string[] args)
    {
        var configuration = BuildConfiguration();

        // GetConnectionString("Default") reads the ConnectionStrings:Default key from the merged
        // configuration.
        var builder = new DbContextOptionsBuilder<PacsDbContext>()
            .UseNpgsql(configuration.GetConnectionString("Default"));

        return new PacsDbContext(builder.Options);
    }
}
