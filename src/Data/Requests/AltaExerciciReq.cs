/*
 * MediatR request carrying the fields of an Exercici to add, answered with a Result wrapping
 * AltaExerciciRes.
 */
using MediatR;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;

namespace MyApp.Exercicis.StdFormPlugin.Data.Requests;

public record AltaExerciciReq : IFeatureReq,
    IRequest<Result<AltaExerciciRes>>
{
    /// <summary>
    /// With CodiExercici, it forms the Exercici key in ExtendedAppDbContext.
    /// </summary>
    public int CodiEmpresa { get; init; }
    public int CodiExercici { get; init; }
    public string NomExercici { get; init; } = string.Empty;
    public SNEnum CodiActivat { get; init; }
    public DateTime DataInici { get; init; }
    public DateTime DataFi { get; init; }
    public DateTime DataLimit { get; init; }
}
