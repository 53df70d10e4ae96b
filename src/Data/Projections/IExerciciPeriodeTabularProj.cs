/*
 * Projection from ExerciciPeriode entities to ObtenirExerciciPeriodesTabularRes rows, built
 * through a context wrapper.
 */
using Dotnetsvcs.Svc.Abstractions;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;

namespace MyApp.Exercicis.StdFormPlugin.Data.Projections;

public interface IExerciciPeriodeTabularProj : IProjection<ExerciciPeriode, ObtenirExerciciPeriodesTabularRes>
{
}
