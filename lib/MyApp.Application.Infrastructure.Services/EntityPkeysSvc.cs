/*
 * Reads an entity's primary key property names from a context's EF Core model; a context is opened
 * from the factory only to reach that model.
 */
using Microsoft.EntityFrameworkCore;

namespace MyApp.Application.Infrastructure.Services;

public interface IEntityPkeysSvc
{
    IReadOnlyList<string> GetEntityPkeys(string entityName);
}

/// <summary>
/// Noms dels camps de la clau primària d'una entitat, en l'ordre del model d'EF Core.
/// </summary>
public class EntityPkeysSvc<TDbContext> : IEntityPkeysSvc where TDbContext : DbContext
{
    private readonly IDbContextFactory<TDbContext> _dbContextFactory;

    public EntityPkeysSvc(IDbContextFactory<TDbContext> dbContextFactory)
    {
        _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException("DbContextFactory not injected!");
    }

    public IReadOnlyList<string> GetEntityPkeys(string entityName)
    {
        using TDbContext db = _dbContextFactory.CreateDbContext();
        // Matches on the CLR class name alone, and First throws if no entity type has that name.
        // For ExerciciPeriode the result is CodiEmpresa, CodiExercici, CodiPeriode.
        var entityType = db.Model.GetEntityTypes().First(e => e.ClrType.Name == entityName);
        return entityType.FindPrimaryKey()!.Properties.Select(p => p.Name).ToList();
    }
}
