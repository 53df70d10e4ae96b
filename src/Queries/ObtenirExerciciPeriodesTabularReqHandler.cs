using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Projections;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Exercicis.StdFormPlugin.Infrastructure;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using Dotnetsvcs.Svc.Abstractions;
using MyApp.Application.Features.ExerciciFeatures.Specifications;
using System.Linq.Expressions;

namespace MyApp.Exercicis.StdFormPlugin.Queries
{
    /// <summary>
    /// This handler is used to get rows from a relational database.
    /// Queryable is made to querying a database, with the result being of a deferred nature: an expression tree is created and this tree will be evaluated at a later date when user starts iterating the data.
    /// Note that this requires that the query provider used be able to deal with the expression tree!
    /// </summary>
    public class ObtenirExerciciPeriodesTabularReqHandler : QueryableReqHandlerBase<ObtenirExerciciPeriodesTabularReq, ObtenirExerciciPeriodesTabularRes>,
        IRequestHandler<ObtenirExerciciPeriodesTabularReq, Result<IQueryable<ObtenirExerciciPeriodesTabularRes>>>
    {
        private ILogger<ObtenirExerciciPeriodesTabularReqHandler> _logger;
        private IProjectionFactory<IExerciciPeriodeTabularProj> _projection;
        private IStringLocalizer<ExercicisTranslation> _myTrad;

        public ObtenirExerciciPeriodesTabularReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory,
            IStringLocalizer<ExercicisTranslation> trad,
            IProjectionFactory<IExerciciPeriodeTabularProj> projection,
            ILogger<ObtenirExerciciPeriodesTabularReqHandler> logger) : base(dbCtxWrapperFactory)
        {
            _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
            _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
            _projection = projection ?? throw new ArgumentNullException("Projection not injected!");

            MainHandleDelegate = MainHandleAsync;
            MethodInvoker = nameof(ObtenirExerciciPeriodesTabularReqHandler);
        }

        /// <summary>
        /// MediatR interface
        /// </summary>
        /// <param name="req"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<Result<IQueryable<ObtenirExerciciPeriodesTabularRes>>> Handle(ObtenirExerciciPeriodesTabularReq req, CancellationToken cancellationToken)
        {

            return await ExecuteHandlerAsync(req, System.Data.IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
        }

        /// <summary>
        /// Main operations
        /// </summary>
        /// <param name="req"></param>
        /// <param name="ctx"></param>
        /// <param name="tx"></param>
        /// <returns></returns>
        public async Task<Result<IQueryable<ObtenirExerciciPeriodesTabularRes>>> MainHandleAsync(ObtenirExerciciPeriodesTabularReq req,
                                            IDbCtxWrapper ctx,
                                            ITxWrapper tx, 
                                            CancellationToken cancellationToken)
        {

           // The projection expression is fetched for each request from the current context,
           // before the query is built.
           IExerciciPeriodeTabularProj proj = _projection.Create();
           Expression <Func<ExerciciPeriode, ObtenirExerciciPeriodesTabularRes>> projExpr = await proj.GetToDtoDataAsync(ctx);
            GetExerciciPeriodePerEmpresaSpc empresaSpc = new GetExerciciPeriodePerEmpresaSpc(req.CodiEmpresa);
           // Rows must match both the company and the exercici.
           var finalSpc = empresaSpc.And(new GetExerciciPeriodePerExerciciSpc (req.CodiExercici));
            

            // No tracking is needed because the rows are read-only. Nothing runs here: the query
            // executes when the caller enumerates it, and the ordering applies after projection,
            // on the row's CodiPeriode.
            var result = ctx.SetAsNoTracking <ExerciciPeriode>() 
                         .Where(finalSpc.ToExpression())               
                         .Select(projExpr)    
                         .OrderBy(c => c.CodiPeriode);

            // Returns the query unexecuted, so the caller can still compose on it before it
            // reaches the database.
            return await SuccedResponseAsync(result);
        }

        /// <summary>
        /// Used to translate resulting message to client
        /// </summary>
        /// <param name="dbResult"></param>
        /// <returns></returns>
        public override string GetTranslation(int dbResult)
        {
            // GetString returns the plain string of the localized value for the mapped message
            // key.
            return _myTrad.GetString(MyApp.Application.Infrastructure.DbMessages.DbResultsMap.GetDbMessageMap(dbResult));
        }

        /// <summary>
        /// Used for logging error when happening
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="message"></param>
        public override void LogError(Exception ex, string message)
        {
            _logger.LogError(ex, message);
        }
    }
}
