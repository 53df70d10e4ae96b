/*
 * Specifications that filter Exercici or ExerciciPeriode on captured key values; they can be
 * combined with And and handed to EF Core as expressions it translates to SQL.
 */
using System.Linq.Expressions;
using MyApp.Application.Abstractions.Specifications;
using MyApp.Domain.Entities;

namespace MyApp.Application.Features.ExerciciFeatures.Specifications;

public class GetExerciciPerIdSpc(Guid id) : Specification<Exercici>
{
    public override Expression<Func<Exercici, bool>> ToExpression() => e => e.Id == id;
}

public class GetExerciciPeriodePerEmpresaSpc(int codiEmpresa) : Specification<ExerciciPeriode>
{
    public override Expression<Func<ExerciciPeriode, bool>> ToExpression() => p => p.CodiEmpresa == codiEmpresa;
}

public class GetExerciciPeriodePerExerciciSpc(int codiExercici) : Specification<ExerciciPeriode>
{
    public override Expression<Func<ExerciciPeriode, bool>> ToExpression() => p => p.CodiExercici == codiExercici;
}

public class GetExerciciPeriodeSpc(int codiEmpresa, int codiExercici, int codiPeriode) : Specification<ExerciciPeriode>
{
    /// <summary>
    /// Matches a periode on all three fields of its primary key in ExtendedAppDbContext, so at most
    /// one row fits.
    /// </summary>
    public override Expression<Func<ExerciciPeriode, bool>> ToExpression() =>
        p => p.CodiEmpresa == codiEmpresa && p.CodiExercici == codiExercici && p.CodiPeriode == codiPeriode;
}
