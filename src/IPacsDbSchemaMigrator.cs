/*
 * A single asynchronous operation that the example and a test resolve from the service provider
 * and await.
 */
using System.Threading.Tasks;

namespace Melteria.Pacs.Data;

public interface IPacsDbSchemaMigrator
{
    Task MigrateAsync();
}
