/*
 * Contract for the UI facade behind the Exercici form. Add, modify and delete each return their
 * own response type over ExerciciModel. The Init methods prepare a model for adding, for modifying
 * an existing id or for cloning one, and SNEnumCmbDataAsync supplies the S/N combo items.
 */
using MyApp.Common.Enums;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Facade.UI.Abstractions.Infrastructure;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MyApp.Exercicis.StdFormPlugin.Facades
{
    public interface IExerciciFormFacade : IFacade,
                            IAltaFormFacade<AltaExerciciRes, ExerciciModel>,
                            IModificarFormFacade<ModificarExerciciRes, ExerciciModel>,
                            IEliminarFormFacade<EliminarExerciciRes, ExerciciModel> {

        Task<bool> ValidaRegistreExisteixPerSessioAsync(Guid id);
        Task<ExerciciModel> InitAltaModelAsync();
        Task<ExerciciModel> InitModificarModelAsync(Guid id);
        Task<ExerciciModel> InitClonarModelAsync(Guid id);
        Task<List<SNTypeWrapper>> SNEnumCmbDataAsync();
    }
}
