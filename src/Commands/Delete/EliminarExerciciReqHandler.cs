/*
 * Handles the MediatR request that deletes one Exercici row, identified by company and exercise
 * codes. Handle runs MainHandleAsync through the base class's ExecuteHandlerAsync at ReadCommitted
 * isolation, passing in a context and transaction. MainHandleAsync validates the request, loads
 * the row, removes it and saves, committing on success and rolling back otherwise. The overrides
 * supply the reply shapes, message translation and error logging that the base class uses.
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
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MyApp.Exercicis.StdFormPlugin.Commands.Delete
{
    internal class EliminarExerciciReqHandler : EliminarReqHandlerBase<Exercici, EliminarExerciciReq, EliminarExerciciRes>, IRequestHandler<EliminarExerciciReq, Common.Wrapper.Result<EliminarExerciciRes>> {
        private ILogger<EliminarExerciciReqHandler> _logger;
        private IStringLocalizer<ExercicisTranslation> _myTrad;
        private IValidator<EliminarExerciciReq> _validator;

        public EliminarExerciciReqHandler(
            Dotnetsvcs.DbCtx.Abstractions.IDbCtxWrapperFactory dbCtxWrapperFactory,
            ILogger<EliminarExerciciReqHandler> logger,
            IStringLocalizer<ExercicisTranslation> trad,
            IValidator<EliminarExerciciReq> validator) : base(dbCtxWrapperFactory) {

            _logger = logger ?? throw new ArgumentNullException("Logger not injected!"); ;
            _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
            _validator = validator ?? throw new ArgumentNullException("Validator not injected!");

            // Handle forwards this delegate, so it must be assigned here or no request can be
            // processed.
            MainHandleDelegate = MainHandleAsync;
            MethodInvoker = nameof(EliminarExerciciReqHandler);
        }
    
        public async Task<Common.Wrapper.Result<EliminarExerciciRes>> Handle(EliminarExerciciReq req, CancellationToken cancellationToken) {
            return await ExecuteHandlerAsync(req, System.Data.IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
        }
  
        public async Task<Common.Wrapper.Result<EliminarExerciciRes>> MainHandleAsync(
            EliminarExerciciReq req,
            Dotnetsvcs.DbCtx.Abstractions.IDbCtxWrapper ctx,
            Dotnetsvcs.DbCtx.Abstractions.Transactions.ITxWrapper tx,
            CancellationToken cancellationToken) {

            // Validacions de sistema, primer validem la data object
            // Fluent
            var validationResult = await _validator.ValidateAsync(req);
            if (!validationResult.IsValid) {
                // A request that fails validation returns before any lookup, with -1 as the result
                // code.
                return await FailedResponseAsync(-1);
            }

            // Carreguem la referència del registre
            Exercici? exercici = await ctx.FindAsync<Exercici>(new object[] { req.CodiEmpresa, req.CodiExercici });
            // If no row is found there is nothing to delete. The failure reply is built from
            // DbIResult as it stands, since no save has run yet.
            if (exercici == null) return await FailedResponseAsync(DbIResult);
            // Eliminem
            ctx.Remove(exercici);

            // Save, assignem a int per defecte la resposta de la operativa amb BD
            DbIResult = await ctx.SaveChangesAsync(cancellationToken);
            // The SaveChangesAsync result is kept in DbIResult so a failed delete can report it.
            // IsDbSuccess chooses between commit and rollback.
            if (IsDbSuccess(DbIResult)) {
                await tx.CommitAsync();
                return await SuccedResponseAsync();
            } else {
                await tx.RollbackAsync();
                return await FailedResponseAsync(DbIResult);
            }
        }

        // Creem la resposta donat el resultat de la operativa amb BD, traduïda pel missatge corresponent
        public override EliminarExerciciRes CreateSuccedResponse(string message) {
            // A delete returns no keys, only a fixed ResultCode of 1 and the translated message.
            return new EliminarExerciciRes {
                ResultCode = 1,
                ResultMessage = message
            };
        }

        // Creem la resposta donat el resultat de la operativa amb BD, traduïda pel missatge corresponent
        public override EliminarExerciciRes CreateFailedResponse(string message) {
            // ResultCode is read from DbIResult, not from the message argument.
            return new EliminarExerciciRes {
                ResultCode = DbIResult,
                ResultMessage = message
            };
        }

        // Traductor de missatges de sortida, de codi de resultat a missatge traduït
        public override string GetTranslation(int dbResult) {
            // Maps the numeric result to a message key through DbResultsMap and localizes it with
            // the ExercicisTranslation resources.
            return _myTrad.GetString(Application.Infrastructure.DbMessages.DbResultsMap.GetDbMessageMap(dbResult));
        }

        // Error log delegate
        public override void LogError(Exception ex, string message) {
            _logger.LogError(ex, message);
        }
    }
}
