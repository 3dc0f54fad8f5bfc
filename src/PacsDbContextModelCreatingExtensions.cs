/*
 * Extends ModelBuilder to map StudyStatusEnum with Status as its primary key, whose values the
 * database never generates, so a row stored with Status 3 keeps exactly 3.
 */
using Microsoft.EntityFrameworkCore;

namespace Melteria.Pacs.EntityFrameworkCore;

public static class PacsDbContextModelCreatingExtensions
{
    public static void ConfigurePacs(this ModelBuilder builder)
    {
        builder.Entity<StudyStatusEnum>(b =>
        {
            b.HasKey(x => x.Status);
            b.Property(x => x.Status).ValueGeneratedNever();
        });
    }
}
