/*
 * Contracts for the insert, update and delete operations that a form facade offers; each takes the
 * form model and gives a Result wrapping TRes.
 */
using MyApp.Common.Wrapper;

namespace MyApp.Facade.UI.Abstractions.Infrastructure;

/// <summary>Façana d'un formulari.</summary>
public interface IFacade
{
}

public interface IAltaFormFacade<TRes, TModel>
{
    Task<Result<TRes>> AltaModelAsync(TModel model);
}

public interface IModificarFormFacade<TRes, TModel>
{
    Task<Result<TRes>> ModificarModelAsync(TModel model);
}

public interface IEliminarFormFacade<TRes, TModel>
{
    Task<Result<TRes>> EliminarModelAsync(TModel model);
}
