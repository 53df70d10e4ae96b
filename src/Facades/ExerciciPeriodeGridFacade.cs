/*
 * Supplies the exercise period grid with its rows by requesting, through MediatR, the tabular list
 * of periods for one company and exercise.
 */
using MyApp.Application.Infrastructure.Auth;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Facade.UI;
using Microsoft.AspNetCore.Http;
using Ap = MyApp.Application;
using MediatR;
using static MyApp.Exercicis.StdFormPlugin.Infrastructure.FormFacadesConstants;

namespace MyApp.Exercicis.StdFormPlugin.Facades
{
    public class ExerciciPeriodeGridFacade : BaseFacade, IExerciciPeriodeGridFacade
    {
        private IMediator _mediator { get; set; }

        public ExerciciPeriodeGridFacade(IMediator mediator,
            IServiceProvider provider,
           IHttpContextAccessor ctxAccessor,
           ISessioInfoService sessioInfoService) : base(provider, ctxAccessor, sessioInfoService)
        {
            // Only the mediator is kept; the other arguments are checked here and otherwise handed
            // to the base.
            _mediator = mediator ?? throw new ArgumentNullException("Mediator not injected!");

            if (provider == null)
                throw new ArgumentNullException("ServiceProvider not injected!");

            if (ctxAccessor == null)
                throw new ArgumentNullException("HttpContextAccessor not injected!");

            if (sessioInfoService is null)
                throw new ArgumentNullException("SessioInfoService not injected!");
        }

        public async Task<IQueryable<ObtenirExerciciPeriodesTabularRes>> LoadDataSourceAsync(int codiEmpresa, int codiExercici)
        {
            // The result's Data, an IQueryable of rows, becomes the grid's data source, and the
            // result's message is dropped.
            var response = await _mediator.Send(new ObtenirExerciciPeriodesTabularReq() { CodiEmpresa = codiEmpresa, CodiExercici = codiExercici });

            return response.Data;
        }

        /// <summary>
        /// No resources are held here, so Dispose has nothing to do.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
