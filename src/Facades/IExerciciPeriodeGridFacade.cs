/*
 * Loads the tabular period rows for one company and exercise as a queryable grid source.
 */
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using System.Linq;
using System.Threading.Tasks;

namespace MyApp.Exercicis.StdFormPlugin.Facades
{
    public interface IExerciciPeriodeGridFacade
    {
        Task<IQueryable<ObtenirExerciciPeriodesTabularRes>> LoadDataSourceAsync(int codiEmpresa, int codiExercici);
    }
}
