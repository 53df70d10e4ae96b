/*
 * Serves the exercise form by preparing the model for the create, modify and clone screens and by
 * sending create, modify and delete commands. A blank model is built locally by a director and
 * builder seeded with the session's company code. Existing models for modify and clone come back
 * from MediatR requests keyed by the record Id. Create and modify turn the form model into a
 * request with AutoMapper, while delete builds its request by hand from the session company and
 * the model's exercise code. The SN combo data and the existence check go through injected
 * services rather than MediatR.
 */
using MyApp.Application;
using MyApp.Application.Features.EnumFeatures.Services;
using MyApp.Application.Features.ExerciciFeatures.Services;
using MyApp.Application.Infrastructure.Auth;
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;
using MyApp.Exercicis.StdFormPlugin.Builders;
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
    public class ExerciciFormFacade : BaseFacade, IExerciciFormFacade
    {
        private IMediator _mediator { get; set; }
        private IMapper _mapper { get; set; }

        private IObtenirExercicisSvc _obtenirExercicisSvc { get; set; }
        private IObtenirEnumsSvc _obtenirEnumsSvc { get; set; }

        public ExerciciFormFacade(
            IMediator mediator,
             IMapper mapper,
             IServiceProvider provider,
             IHttpContextAccessor ctxAccessor,
             ISessioInfoService sessioInfoService,
             IObtenirExercicisSvc obtenirExercicisSvc,
             IObtenirEnumsSvc obtenirEnumsSvc) : base(provider, ctxAccessor, sessioInfoService)
        {
            _mediator = mediator ?? throw new ArgumentNullException("Mediator not injected!");
            _mapper = mapper ?? throw new ArgumentNullException("Mapper not injected!");

            // The base constructor has already run with these arguments by the time these checks
            // execute, so they only stop construction from finishing.
            if (provider == null)
                throw new ArgumentNullException("ServiceProvider not injected!");

            if (ctxAccessor == null)
                throw new ArgumentNullException("HttpContextAccessor not injected!");

            if (sessioInfoService is null)
                throw new ArgumentNullException("SessioInfoService not injected!");

            _obtenirExercicisSvc = obtenirExercicisSvc ?? throw new ArgumentNullException("ExercicisSvc not injected!");
            _obtenirEnumsSvc = obtenirEnumsSvc ?? throw new ArgumentNullException("EnumsSvc not injected!");
        }

        public async Task<ExerciciModel> InitAltaModelAsync()
        {
            // Nothing real is awaited here, so the method keeps its async signature but completes
            // synchronously.
            await Task.CompletedTask;

            ExerciciModelDirector director = new();
            ExerciciModelBuilder builder = new();

            //init
            director.Builder = builder;
            // The builder must be attached to the director before BuildMinimal, which fills the
            // builder's model; GetModel then hands that model back.
            director.BuildMinimal(sessioDto.CodiEmpresa);

            //get
            return builder.GetModel();
        }
        public async Task<ExerciciModel> InitModificarModelAsync(Guid id)
        {
            // Only the Data of the MediatR result is returned; its success flag and message do not
            // reach the caller.
            var response = await _mediator.Send(new ObtenirExerciciModificarReq() { Id = id });

            return response.Data;
        }
        public async Task<ExerciciModel> InitClonarModelAsync(Guid id)
        {
            var response = await _mediator.Send(new ObtenirExerciciClonarReq() { Id = id });

            return response.Data;
        }

        public async Task<Result<AltaExerciciRes>> AltaModelAsync(ExerciciModel model)
        {
            // AutoMapper converts the form model into the request type, and the whole Result,
            // including any failure, goes back to the form.
            return await _mediator.Send(_mapper.Map<AltaExerciciReq>(model));
        }
        public async Task<Result<ModificarExerciciRes>> ModificarModelAsync(ExerciciModel model)
        {
            return await _mediator.Send(_mapper.Map<ModificarExerciciReq>(model));
        }
        public async Task<Result<EliminarExerciciRes>> EliminarModelAsync(ExerciciModel model)
        {
            // Only the company code from the session and the exercise code from the model identify
            // the record; no other model field is sent.
            return await _mediator.Send(new EliminarExerciciReq() { CodiEmpresa = sessioDto.CodiEmpresa, CodiExercici = model.CodiExercici });
        }

        public async Task<List<SNTypeWrapper>> SNEnumCmbDataAsync()
        {
            return await _obtenirEnumsSvc
                .GetSNMinimalAsync();
        }

        public async Task<bool> ValidaRegistreExisteixPerSessioAsync(Guid id)
        {
            // The session's company code is passed along with the Id being checked.
            return await _obtenirExercicisSvc
                .GetRegistreExisteixPerSessioAsync(sessioDto.CodiEmpresa, id);
        }
        public void Dispose()
        {
        }
    }
}
