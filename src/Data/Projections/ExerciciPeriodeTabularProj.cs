/*
 * Supplies the expression that maps an ExerciciPeriode entity to its tabular response, copying
 * each field one to one.
 */
using System.Linq.Expressions;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.Svc.Abstractions;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyAppExt.Db;

namespace MyApp.Exercicis.StdFormPlugin.Data.Projections;

public class ExerciciPeriodeTabularProj : IExerciciPeriodeTabularProj
{
    public async Task<Expression<Func<ExerciciPeriode, ObtenirExerciciPeriodesTabularRes>>> GetToDtoDataAsync(
        IDbCtxWrapper ctx
    )
    {
        // Completes at once. No data is loaded here, and the task only fits the interface
        // signature.
        await Task.CompletedTask;

        // Returned as an expression tree, not a compiled delegate, so a LINQ query provider can
        // translate the mapping into its own projection.
        return entitat => new ObtenirExerciciPeriodesTabularRes()
        {
            Id = entitat.Id,
            CodiEmpresa = entitat.CodiEmpresa,
            CodiExercici = entitat.CodiExercici,
            CodiPeriode = entitat.CodiPeriode,
            DataInici = entitat.DataInici,
            DataFi = entitat.DataFi,
            Tancat = entitat.Tancat
        };
    }

    public void Dispose()
    {
    }
}
