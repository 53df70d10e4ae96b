/*
 * MediatR request naming, by its two-part key, the Exercici to delete; answered with a Result
 * wrapping EliminarExerciciRes.
 */
using MediatR;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;

namespace MyApp.Exercicis.StdFormPlugin.Data.Requests;

public record EliminarExerciciReq : IFeatureReq,
    IRequest<Result<EliminarExerciciRes>>
{
    public int CodiEmpresa { get; init; }
    public int CodiExercici { get; init; }
}
