/*
 * Checks whether an Exercici with a given Id belongs to a given company, using a short-lived,
 * non-tracking context from the injected Dotnetsvcs factory that is disposed when the method
 * returns.
 */
using Dotnetsvcs.DbCtx.Abstractions;
using Microsoft.EntityFrameworkCore;
using MyApp.Domain.Entities;

namespace MyApp.Application.Features.ExerciciFeatures.Services;

public interface IObtenirExercicisSvc
{
    Task<bool> GetRegistreExisteixPerSessioAsync(int codiEmpresa, Guid id);
}

public class ObtenirExercicisSvc : IObtenirExercicisSvc
{
    private readonly IDbCtxWrapperFactory _dbCtxWrapperFactory;

    public ObtenirExercicisSvc(IDbCtxWrapperFactory dbCtxWrapperFactory)
    {
        _dbCtxWrapperFactory = dbCtxWrapperFactory ?? throw new ArgumentNullException("CtxWrapperFactory not injected!");
    }

    /// <summary>
    /// Cert si l'exercici existeix i és de l'empresa de la sessió.
    /// </summary>
    public async Task<bool> GetRegistreExisteixPerSessioAsync(int codiEmpresa, Guid id)
    {
        using IDbCtxWrapper ctx = _dbCtxWrapperFactory.CreateCtx();
        // Both conditions go into one AnyAsync query, so an Id owned by another company gives
        // false, just like an unknown Id.
        return await ctx.SetAsNoTracking<Exercici>().AnyAsync(e => e.Id == id && e.CodiEmpresa == codiEmpresa);
    }
}
