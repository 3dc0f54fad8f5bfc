/*
 * Boots an ABP application around PacsEntityFrameworkCoreModule, initializes it, then resolves the
 * registered schema migrator and awaits its migration before printing a confirmation.
 */
using System;
using Melteria.Pacs.Data;
using Melteria.Pacs.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;

using var application = await AbpApplicationFactory.CreateAsync<PacsEntityFrameworkCoreModule>();
await application.InitializeAsync();
await application.ServiceProvider.GetRequiredService<IPacsDbSchemaMigrator>().MigrateAsync();
Console.WriteLine("The Pacs database is migrated.");
