/*
 * Updates one period of an exercise inside a ReadCommitted transaction that the base class runs
 * through the delegate set in the constructor. The request is validated, and the parent Exercici
 * is loaded by its company and exercise codes. The period change is then made through that entity,
 * so the period is never looked up on its own. Changes are saved, then committed when the save
 * result counts as success or rolled back otherwise. The changed period is kept in a field so the
 * success response can report its keys.
 */
using System.Data;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Exercicis.StdFormPlugin.Infrastructure;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Commands.Edit;

internal class ModificarExerciciPeriodeReqHandler : ModificarReqHandlerBase<ExerciciPeriode, ModificarExerciciPeriodeReq, ModificarExerciciPeriodeRes>, IRequestHandler<ModificarExerciciPeriodeReq, Result<ModificarExerciciPeriodeRes>>
{
    private ILogger<ModificarExerciciPeriodeReqHandler> _logger;
    private IStringLocalizer<ExercicisTranslation> _myTrad;
    private IValidator<ModificarExerciciPeriodeReq> _validator;
    /// <summary>
    /// Set by MainHandleAsync before the success response is built. CreateSuccedResponse reads it,
    /// and its null-conditional access with 0 fallbacks covers any response made before it is set.
    /// </summary>
    private ExerciciPeriode registre = null!;

    public ModificarExerciciPeriodeReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory,
                                              ILogger<ModificarExerciciPeriodeReqHandler> logger,
                                              IStringLocalizer<ExercicisTranslation> trad,
                                              IValidator<ModificarExerciciPeriodeReq> validator) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new ArgumentNullException("Validator not injected!");

        // Handle passes this delegate to ExecuteHandlerAsync, so it must be assigned here before
        // any request arrives.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = nameof(ModificarExerciciPeriodeReqHandler);
    }

    public async Task<Result<ModificarExerciciPeriodeRes>> Handle(ModificarExerciciPeriodeReq req, CancellationToken cancellationToken)
    {

        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate!, cancellationToken);
    }

    public async Task<Result<ModificarExerciciPeriodeRes>> MainHandleAsync(ModificarExerciciPeriodeReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);

        if (!validationResult.IsValid)
        {
            // An invalid request stops here with -1, before anything is read or saved.
            return await FailedResponseAsync(-1);
        }

        // Key values are given in the order CodiEmpresa, CodiExercici. A missing exercise ends the
        // request as failed without saving.
        var exercici = await ctx.FindAsync<Exercici>([req.CodiEmpresa, req.CodiExercici]);          
        if(exercici is null ) return await FailedResponseAsync(DbIResult);

        // Must run before the success response is built, because that response takes the period
        // keys from registre.
        registre = ModificarRegistre(exercici, req);

        DbIResult = await ctx.SaveChangesAsync(cancellationToken);

        // Commits only after a successful save. Any other result rolls the transaction back so no
        // partial change stays.
        if (IsDbSuccess(DbIResult))
        {
            await tx.CommitAsync();
            return await SuccedResponseAsync();
        }

        await tx.RollbackAsync();
        return await FailedResponseAsync(DbIResult);
    }

    public override ModificarExerciciPeriodeRes CreateSuccedResponse(string message) => new()
    {
        ResultCode = 1,
        ResultMessage = message,
        PkeysReq = new ExerciciPeriodePkeysReq
        {
            CodiEmpresa = registre?.CodiEmpresa ?? 0,
            CodiExercici = registre?.CodiExercici ?? 0,
            CodiPeriode = registre?.CodiPeriode ?? 0
        }
    };

    public override ModificarExerciciPeriodeRes CreateFailedResponse(string message) => new()
    {
        ResultCode = DbIResult,
        ResultMessage = message
    };

    /// <summary>
    /// Turns a database result code into a message key via DbResultsMap, then localizes that key
    /// with the exercise translations.
    /// </summary>
    public override string GetTranslation(int dbResult) => _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }

    private ExerciciPeriode ModificarRegistre(Exercici exercici, ModificarExerciciPeriodeReq req)
    {
        return exercici.ModificarPeriode(req.CodiPeriode, req.DataInici, req.DataFi, req.Tancat);   
    }
}
