/*
 * Edits an exercise's name, activation code and dates inside a ReadCommitted transaction that the
 * base class runs through the delegate assigned in the constructor. MainHandleAsync validates the
 * request and loads the Exercici by company and exercise codes. It applies the change through the
 * entity's own ModificarExercici method, saves, and commits on success or rolls back otherwise.
 * Unlike the period handler, its success response carries only a code and a message, with no keys.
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

internal class ModificarExerciciReqHandler : ModificarReqHandlerBase<Exercici, ModificarExerciciReq, ModificarExerciciRes>, IRequestHandler<ModificarExerciciReq, Result<ModificarExerciciRes>>
{
    private ILogger<ModificarExerciciReqHandler> _logger;
    private IStringLocalizer<ExercicisTranslation> _myTrad;
    private IValidator<ModificarExerciciReq> _validator;

    public ModificarExerciciReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory,
                                               ILogger<ModificarExerciciReqHandler> logger,
                                               IStringLocalizer<ExercicisTranslation> trad,
                                               IValidator<ModificarExerciciReq> validator) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new ArgumentNullException("Validator not injected!");

        // Assigned here before any use, because Handle hands MainHandleDelegate to
        // ExecuteHandlerAsync.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = nameof(ModificarExerciciReqHandler);
    }

    public async Task<Result<ModificarExerciciRes>> Handle(ModificarExerciciReq req, CancellationToken cancellationToken)
    {

        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate!, cancellationToken);
    }

    public async Task<Result<ModificarExerciciRes>> MainHandleAsync(ModificarExerciciReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);

        if (!validationResult.IsValid)
        {
            // An invalid request returns at once with -1, before the database is touched.
            return await FailedResponseAsync(-1);
        }

        var exercici = await ctx.FindAsync<Exercici>([req.CodiEmpresa, req.CodiExercici]);        
        // FindAsync takes the key values as CodiEmpresa, then CodiExercici. When no row matches,
        // nothing is changed or saved.
        if( exercici is null) return await FailedResponseAsync(DbIResult);

        ModificarExercici(exercici, req);

        // DbIResult holds the save result so that IsDbSuccess and CreateFailedResponse can both
        // use it.
        DbIResult = await ctx.SaveChangesAsync(cancellationToken);

        if (IsDbSuccess(DbIResult))
        {
            await tx.CommitAsync();
            return await SuccedResponseAsync();
        }

        await tx.RollbackAsync();
        return await FailedResponseAsync(DbIResult);
    }

    /// <summary>
    /// Passes the request fields to the entity, which applies the update to its own state. The
    /// change is persisted only by the later SaveChangesAsync.
    /// </summary>
    private void ModificarExercici(Exercici exercici, ModificarExerciciReq req)
    {
        exercici.ModificarExercici(req.NomExercici, req.CodiActivat, req.DataInici, req.DataFi, req.DataLimit);
    }

    public override ModificarExerciciRes CreateSuccedResponse(string message) => new()
    {
        ResultCode = 1,
        ResultMessage = message
    };

    /// <summary>
    /// ResultCode is taken from DbIResult, so it reflects the last save result stored on this
    /// handler.
    /// </summary>
    public override ModificarExerciciRes CreateFailedResponse(string message) => new()
    {
        ResultCode = DbIResult,
        ResultMessage = message
    };

    public override string GetTranslation(int dbResult) => _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}
