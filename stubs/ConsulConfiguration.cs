// Stand-in for the Consul configuration provider (not served): AddConsul reads one key through the
// Consul client, once, and adds its value as JSON configuration.
using System;
using System.IO;
using Consul;
using Microsoft.Extensions.Configuration.Json;

namespace Microsoft.Extensions.Configuration;

public static class ConsulConfigurationExtensions
{
    public static IConfigurationBuilder AddConsul(
        this IConfigurationBuilder builder, string key, Action<ConsulConfigurationSource> options)
    {
        var source = new ConsulConfigurationSource { Key = key };
        options(source);
        return builder.Add(source);
    }
}

public record ConsulLoadExceptionContext(Exception Exception);

public class ConsulConfigurationSource : IConfigurationSource
{
    public string Key { get; set; } = "";
    public Action<ConsulClientConfiguration> ConsulConfigurationOptions { get; set; } = _ => { };
    public bool Optional { get; set; }
    /// <summary>
    /// Ignored by this stub, which reads the key once; the real Consul provider keeps watching the
    /// key and reloads when it changes.
    /// </summary>
    public bool ReloadOnChange { get; set; }
    public Action<ConsulLoadExceptionContext>? OnLoadException { get; set; }

    public IConfigurationProvider Build(IConfigurationBuilder builder) => new ConsulConfigurationProvider(this);
}

public class ConsulConfigurationProvider(ConsulConfigurationSource source)
    : JsonStreamConfigurationProvider(new JsonStreamConfigurationSource())
{
    public override void Load()
    {
        try
        {
            using var client = new ConsulClient(source.ConsulConfigurationOptions);
            var value = client.KV.Get(source.Key).GetAwaiter().GetResult().Response?.Value;
            if (value is not null)
                Load(new MemoryStream(value));
        }
        catch (Exception ex)
        {
            source.OnLoadException?.Invoke(new ConsulLoadExceptionContext(ex));
            if (!source.Optional)
                throw;
        }
    }
}
