/*
 * MediatR request for the ExerciciModel with this Id, answered within a Result.
 */
using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Data.Models;

namespace MyApp.Exercicis.StdFormPlugin.Data.Requests;

public record ObtenirExerciciModificarReq :
    IRequest<Result<ExerciciModel>>
{
    public Guid Id { get; init; }
}
