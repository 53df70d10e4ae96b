/*
 * Handles the MediatR request that inserts a new Exercici row. Handle passes the request to the
 * base class's ExecuteHandlerAsync at ReadCommitted isolation, which calls MainHandleAsync with a
 * context and transaction through the delegate set in the constructor. MainHandleAsync validates,
 * builds the entity, adds and saves it, then commits or rolls back. The overridden response
 * builders, GetTranslation and LogError are what the base class uses to shape replies. The success
 * reply reads the entity kept in the registre field.
 */
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Exercicis.StdFormPlugin.Infrastructure;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MyApp.Exercicis.StdFormPlugin.Commands.Add
{
    internal class AltaExerciciReqHandler : AltaReqHandlerBase<Exercici, AltaExerciciReq, AltaExerciciRes>, IRequestHandler<AltaExerciciReq, Common.Wrapper.Result<AltaExerciciRes>> {
        private ILogger<AltaExerciciReqHandler> _logger;
        private IStringLocalizer<ExercicisTranslation> _myTrad;
        private IValidator<AltaExerciciReq> _validator;
        /// <summary>
        /// Holds the entity created by the last MainHandleAsync call, so CreateSuccedResponse can
        /// return its Id and keys. It stays null until then.
        /// </summary>
        private Exercici? registre = null;

        public AltaExerciciReqHandler(
            Dotnetsvcs.DbCtx.Abstractions.IDbCtxWrapperFactory dbCtxWrapperFactory,
            IStringLocalizer<ExercicisTranslation> trad,
            ILogger<AltaExerciciReqHandler> logger,
            IValidator<AltaExerciciReq> validator
            ) : base(dbCtxWrapperFactory) {

            _logger = logger ?? throw new ArgumentNullException("Logger not injected!"); ;
            _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
            _validator = validator ?? throw new ArgumentNullException("Validator not injected!");

            // Handle forwards this delegate, so it has to be assigned here before any request
            // arrives.
            MainHandleDelegate = MainHandleAsync;
            MethodInvoker = nameof(AltaExerciciReqHandler);
        }

        public async Task<Common.Wrapper.Result<AltaExerciciRes>> Handle(AltaExerciciReq req, CancellationToken cancellationToken) {
            return await ExecuteHandlerAsync(req, System.Data.IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
        }

        public async Task<Common.Wrapper.Result<AltaExerciciRes>> MainHandleAsync(
            AltaExerciciReq req,
            Dotnetsvcs.DbCtx.Abstractions.IDbCtxWrapper ctx,
            Dotnetsvcs.DbCtx.Abstractions.Transactions.ITxWrapper tx,
            CancellationToken cancellationToken) {

            // Validacions de sistema, primer validem la data object
            // Fluent
            var validationResult = await _validator.ValidateAsync(req);
            if (!validationResult.IsValid) {
                // Invalid input ends the request before anything is added to the context, passing
                // -1 as the result code.
                return await FailedResponseAsync(-1);
            }

            // Transformem Request to register
            registre = CreateExercici(req);
            // Insertem Model/Dto
            await ctx.AddAsync(registre);


            // Save, assignem a int per defecte la resposta de la operativa amb BD
            DbIResult = await ctx.SaveChangesAsync(cancellationToken);
            // DbIResult keeps the SaveChangesAsync result so the failure response can report it.
            // IsDbSuccess decides whether that value means success.
            if (IsDbSuccess(DbIResult)) {
                await tx.CommitAsync();
                // registre is set by now, so the success reply carries the new Id and the company
                // and exercise codes.
                return await SuccedResponseAsync();
            } else {
                await tx.RollbackAsync();
                return await FailedResponseAsync(DbIResult);
            }
        }

        // Mètode de creació de la bbdd del model
        private Exercici CreateExercici(AltaExerciciReq req) {
            // A fresh Guid is generated for every insert. The remaining values are passed straight
            // from the request.
            return new Exercici(
                   Guid.NewGuid(),
                   req.CodiEmpresa,
                   req.CodiExercici,
                   req.NomExercici,
                   req.CodiActivat,
                   req.DataInici,
                   req.DataFi,
                   req.DataLimit
               );
        }

        // Creem la resposta donat el resultat de la operativa amb BD, traduïda pel missatge corresponent
        public override AltaExerciciRes CreateSuccedResponse(string message) {
            // ResultCode is fixed at 1. If registre is still null, the reply falls back to
            // Guid.Empty and zero keys.
            return new AltaExerciciRes {
                ResultCode = 1,
                ResultMessage = message,
                Id = registre != null ? registre.Id : Guid.Empty,
                PkeysDto = new ExerciciPkeysReq {
                    CodiEmpresa = registre != null ? registre.CodiEmpresa : 0,
                    CodiExercici = registre != null ? registre.CodiExercici : 0
                }
            };
        }

        public override AltaExerciciRes CreateFailedResponse(string message) {
            // ResultCode comes from the DbIResult field, not from the message argument.
            return new AltaExerciciRes {
                ResultCode = DbIResult,
                ResultMessage = message
            };
        }

        // Traductor de missatges de sortida, de codi de resultat a missatge traduït
        public override string GetTranslation(int dbResult) {
            // DbResultsMap turns the numeric result into a message key, which the
            // ExercicisTranslation localizer then resolves.
            return _myTrad.GetString(Application.Infrastructure.DbMessages.DbResultsMap.GetDbMessageMap(dbResult));
        }

        // Error log delegate
        public override void LogError(Exception ex, string message) {
            _logger.LogError(ex, message);
        }
    }
}
