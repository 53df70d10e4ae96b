/*
 * MediatR request for one exercici's periods, answered with a Result-wrapped queryable that
 * callers can still compose.
 */
using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;

namespace MyApp.Exercicis.StdFormPlugin.Data.Requests;

public record ObtenirExerciciPeriodesTabularReq :
    IRequest<Result<IQueryable<ObtenirExerciciPeriodesTabularRes>>>
{
    public int CodiEmpresa { get; init; }
    public int CodiExercici { get; init; }
}
