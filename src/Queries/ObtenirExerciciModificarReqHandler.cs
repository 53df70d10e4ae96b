/*
 * Loads one Exercici by id and maps it to an ExerciciModel for editing. The mapped Id and
 * CodiExercici are kept, so the model still identifies the stored record. Handle runs
 * MainHandleDelegate, which the constructor assigns, through the base class's ExecuteHandlerAsync
 * with ReadCommitted isolation. MainHandleAsync queries through the context it receives and
 * replaces the two yes/no codes with localized wrappers. When nothing matches, a null model is
 * passed to SuccedResponseAsync.
 */
using AutoMapper;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Application.Abstractions.Specifications;
using MyApp.Application.Features.ExerciciFeatures.Specifications;
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Enums;
using MyApp.Common.Extensions;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Infrastructure;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;
using System.ComponentModel.DataAnnotations;
using System.Data;

namespace MyApp.Exercicis.StdFormPlugin.Queries;

public class ObtenirExerciciModificarReqHandler : SingleReqHandlerBase<ObtenirExerciciModificarReq, ExerciciModel>
, IRequestHandler<ObtenirExerciciModificarReq, Result<ExerciciModel>>
{
    private ILogger<ObtenirExerciciModificarReqHandler> _logger;
    private IStringLocalizer<ExercicisTranslation> _myTrad;
    private IMapper _mapper;

    public ObtenirExerciciModificarReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory
        , IStringLocalizer<ExercicisTranslation> trad, ILogger<ObtenirExerciciModificarReqHandler> logger, IMapper mapper)
        : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _mapper = mapper ?? throw new ArgumentNullException("Mapper not injected!");

        // ExecuteHandlerAsync receives this delegate from Handle, so it must be set here before
        // any request arrives.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = nameof(ObtenirExerciciModificarReqHandler);
    }

    public async Task<Result<ExerciciModel>> Handle(ObtenirExerciciModificarReq req, CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    public async Task<Result<ExerciciModel>> MainHandleAsync(ObtenirExerciciModificarReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        ExerciciModel? model = null;

        // Filters on req.Id through the specification. A missing row gives null, and the response
        // then carries no model.
        var exercici = await ctx.Set<Exercici>().Where(new GetExerciciPerIdSpc(req.Id).ToExpression())
            .FirstOrDefaultAsync(cancellationToken);

        if (exercici is not null)
        {
            // Id and CodiExercici are left as mapped, unlike the clone handler, so the model
            // points at the existing record.
            model = _mapper.Map<ExerciciModel>(exercici);
            model.Activat = GetActivat(exercici);
            model.Tancat = GetTancat(exercici);
        }

        return await SuccedResponseAsync(model);
    }

    private SNTypeWrapper? GetActivat(Exercici exercici)
    {
        // Pairs each SNEnum value with its localized DisplayAttribute Name (empty key when Name is
        // null) and returns the first pair whose value equals CodiActivat; the result is null when
        // nothing is equal.
        return Enum.GetValues(typeof(SNEnum))
            .OfType<SNEnum>()
            .Select(t => new SNTypeWrapper() { Type = t, DisplayText = _myTrad[t.GetAttribute<DisplayAttribute>().Name ?? string.Empty] })
            .Where(c => c.Type == exercici.CodiActivat)
            .FirstOrDefault();
    }

    private SNTypeWrapper? GetTancat(Exercici exercici)
    {
        // Same lookup as GetActivat, matched against CodiTancat instead.
        return Enum.GetValues(typeof(SNEnum))
            .OfType<SNEnum>()
            .Select(t => new SNTypeWrapper() { Type = t, DisplayText = _myTrad[t.GetAttribute<DisplayAttribute>().Name ?? string.Empty] })
            .Where(c => c.Type == exercici.CodiTancat)
            .FirstOrDefault();
    }

    public override string GetTranslation(int dbResult)
    {
        // Converts the database result code to a message key through DbResultsMap and then
        // localizes it.
        return _myTrad[DbResultsMap.GetDbMessageMap(dbResult)];
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}
