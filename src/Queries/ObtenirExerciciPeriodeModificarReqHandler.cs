/*
 * Fetches one ExerciciPeriode identified by company, exercise and period codes and maps it
 * unchanged to an ExerciciPeriodeModel. Handle sends MainHandleDelegate, assigned in the
 * constructor, through the base class's ExecuteHandlerAsync under ReadCommitted isolation.
 * MainHandleAsync runs the query on the context it receives. A missing row is not an error here:
 * SuccedResponseAsync gets a null model. GetTranslation and LogError are the overrides for
 * SingleReqHandlerBase, used for message lookup and error logging.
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
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Infrastructure;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;
using System.Data;

namespace MyApp.Exercicis.StdFormPlugin.Queries;

public class ObtenirExerciciPeriodeModificarReqHandler : SingleReqHandlerBase<ObtenirExerciciPeriodeModificarReq, ExerciciPeriodeModel>
, IRequestHandler<ObtenirExerciciPeriodeModificarReq, Result<ExerciciPeriodeModel>>
{
    private ILogger<ObtenirExerciciPeriodeModificarReqHandler> _logger;
    private IStringLocalizer<ExercicisTranslation> _myTrad;
    private IMapper _mapper;

    public ObtenirExerciciPeriodeModificarReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory
        , IStringLocalizer<ExercicisTranslation> trad, ILogger<ObtenirExerciciPeriodeModificarReqHandler> logger, IMapper mapper)
        : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _mapper = mapper ?? throw new ArgumentNullException("Mapper not injected!");

        // Handle passes this delegate to ExecuteHandlerAsync, so it must be assigned before a
        // request is handled.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = nameof(ObtenirExerciciPeriodeModificarReqHandler);
    }

    public async Task<Result<ExerciciPeriodeModel>> Handle(ObtenirExerciciPeriodeModificarReq req, CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    public async Task<Result<ExerciciPeriodeModel>> MainHandleAsync(ObtenirExerciciPeriodeModificarReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        ExerciciPeriodeModel? model = null;

        // All three request codes go into GetExerciciPeriodeSpc. The first matching row is taken,
        // or null if there is none.
        var entitat = await ctx.Set<ExerciciPeriode>().Where(new GetExerciciPeriodeSpc(req.CodiEmpresa, req.CodiExercici, req.CodiPeriode).ToExpression())
            .FirstOrDefaultAsync(cancellationToken);

        if (entitat is not null)
        {
            // Only the AutoMapper mapping is applied; no field is reset or translated.
            model = _mapper.Map<ExerciciPeriodeModel>(entitat);
        }

        return await SuccedResponseAsync(model);
    }

    public override string GetTranslation(int dbResult)
    {
        // Looks up the message key for the database result code through DbResultsMap and
        // translates it with _myTrad.
        return _myTrad[DbResultsMap.GetDbMessageMap(dbResult)];
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}
