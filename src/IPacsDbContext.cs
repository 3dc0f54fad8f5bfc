/*
 * Declares a marker interface with no members in this namespace.
 */
namespace Melteria.Pacs.EntityFrameworkCore;

public interface IPacsDbContext;
