using Microsoft.EntityFrameworkCore;
using MyApp.Domain.Entities;

namespace MyAppExt.Db.Contexts;

/// <summary>
/// Esquema de la base de dades de MyApp que fa servir el plug-in.
/// </summary>
public class ExtendedAppDbContext : DbContext
{
    public ExtendedAppDbContext(DbContextOptions<ExtendedAppDbContext> options) : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Exercici>(exercici =>
        {
            exercici.HasKey(e => new { e.CodiEmpresa, e.CodiExercici });
            exercici.HasMany(e => e.Periodes).WithOne()
                .HasForeignKey(p => new { p.CodiEmpresa, p.CodiExercici })
                .OnDelete(DeleteBehavior.Cascade);
            exercici.Navigation(e => e.Periodes).AutoInclude();
        });

        // L'ordre de la clau és el que llegeix la graella de periodes (IEntityPkeysSvc)
        modelBuilder.Entity<ExerciciPeriode>().HasKey(p => new { p.CodiEmpresa, p.CodiExercici, p.CodiPeriode });
    }
}
