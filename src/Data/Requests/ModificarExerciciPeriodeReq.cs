/*
 * MediatR request with the new dates and closed flag of one ExerciciPeriode, found by its key
 * CodiEmpresa, CodiExercici, CodiPeriode.
 */
using MediatR;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;

namespace MyApp.Exercicis.StdFormPlugin.Data.Requests;

public record ModificarExerciciPeriodeReq : IFeatureReq,
    IRequest<Result<ModificarExerciciPeriodeRes>>
{
    public int CodiEmpresa { get; init; }
    public int CodiExercici { get; init; }
    public int CodiPeriode { get; init; }
    public DateTime DataInici { get; init; }
    public DateTime DataFi { get; init; }
    public bool Tancat { get; init; }
}
