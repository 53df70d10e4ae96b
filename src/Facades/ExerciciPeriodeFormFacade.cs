/*
 * Backs the exercise period form by loading an existing period for editing and then sending its
 * modification. The period is fetched through MediatR using the company, exercise and period codes
 * the caller supplies. The edited model is mapped with AutoMapper into the modify request, and
 * that request's Result is returned unchanged.
 */
using MyApp.Application.Infrastructure.Auth;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Facade.UI;
using MyApp.Facade.UI.Abstractions.Infrastructure;
using Microsoft.AspNetCore.Http;
using Ap = MyApp.Application;
using MediatR;
using static MyApp.Exercicis.StdFormPlugin.Infrastructure.FormFacadesConstants;
using AutoMapper;



namespace MyApp.Exercicis.StdFormPlugin.Facades
{
    public class ExerciciPeriodeFormFacade : BaseFacade, IExerciciPeriodeFormFacade
    {
        private IMediator _mediator { get; set; }
        private IMapper _mapper { get; set; }

        public ExerciciPeriodeFormFacade(
            IMediator mediator,
             IServiceProvider provider,
             IMapper mapper,
             IHttpContextAccessor ctxAccessor,
             ISessioInfoService sessioInfoService) : base(provider, ctxAccessor, sessioInfoService)
        {
            // A missing mediator or mapper raises a plain Exception, while the other missing
            // arguments raise ArgumentNullException.
            _mediator = mediator ?? throw new Exception("Mediator not injected!");
            _mapper = mapper ?? throw new Exception("Mapper not injected!");

            if (provider == null)
                throw new ArgumentNullException("ServiceProvider not injected!");

            if (ctxAccessor == null)
                throw new ArgumentNullException("HttpContextAccessor not injected!");

            if (sessioInfoService is null)
                throw new ArgumentNullException("SessioInfoService not injected!");
        }

        public async Task<ExerciciPeriodeModel> InitModificarModelAsync(int codiEmpresa, int codiExercici, int codiPeriode)
        {
            // Unlike the exercise form, the company code here comes from the caller rather than
            // from the session.
            var response = await _mediator.Send(new ObtenirExerciciPeriodeModificarReq() { CodiEmpresa = codiEmpresa, CodiExercici = codiExercici, CodiPeriode = codiPeriode });

            return response.Data;
        }

        public async Task<Result<ModificarExerciciPeriodeRes>> ModificarModelAsync(ExerciciPeriodeModel model)
        {
            return await _mediator.Send(_mapper.Map<ModificarExerciciPeriodeReq>(model));
        }

        /// <summary>
        /// The facade holds nothing of its own to release, so Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
