/*
 * Facade for the period form, which only supports modifying. A period is loaded by the three-part
 * key of company, exercise and period codes.
 */
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Facade.UI.Abstractions.Infrastructure;
using System.Threading.Tasks;

namespace MyApp.Exercicis.StdFormPlugin.Facades
{
    public interface IExerciciPeriodeFormFacade : IFacade,
                            IModificarFormFacade<ModificarExerciciPeriodeRes, ExerciciPeriodeModel> {

        Task<ExerciciPeriodeModel> InitModificarModelAsync(int codiEmpresa, int codiExercici, int codiPeriode);
    }
}
