/*
 * MediatR request for a single period to edit, identified by three codes, answered with a
 * Result-wrapped model.
 */
using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Data.Models;

namespace MyApp.Exercicis.StdFormPlugin.Data.Requests;

public record ObtenirExerciciPeriodeModificarReq :
    IRequest<Result<ExerciciPeriodeModel>>
{
    public int CodiEmpresa { get; init; }
    public int CodiExercici { get; init; }
    public int CodiPeriode { get; init; }
}
