/*
 * Base for request handlers whose answer is an IQueryable of rows; it wraps the real query in a
 * database context and a transaction and turns exceptions into failed Result objects.
 * ExecuteHandlerAsync opens a context from the factory, begins a transaction at the requested
 * isolation level and runs the supplied delegate. A DbUpdateException is reduced to an integer
 * code stored in DbIResult, logged, and answered with a failure whose message comes from
 * GetTranslation. Any other exception is logged and answered using the code DbIResult already
 * holds. Subclasses supply the translation and the logging.
 */
using MyApp.Common.Exceptions;
using MyApp.Common.Wrapper;
using Microsoft.EntityFrameworkCore;
using System.Data;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;

namespace MyApp.Exercicis.StdFormPlugin.Infrastructure
{
    //Queryable
    public abstract class QueryableReqHandlerBase<TQry, TRes>
        where TQry : class
        where TRes : class
    {
        protected IDbCtxWrapperFactory DbCtxWrapperFactory;
        /// <summary>
        /// ExecuteHandlerAsync takes its delegate as a parameter, so this field has an effect only
        /// when a subclass passes it in.
        /// </summary>
        public Func<TQry, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<IQueryable<TRes>>>> MainHandleDelegate;

        public QueryableReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory)
        {
            DbCtxWrapperFactory = dbCtxWrapperFactory ?? throw new ArgumentNullException("CtxWrapperFactory not injected!");
        }

        public virtual async Task<Result<IQueryable<TRes>>> ExecuteHandlerAsync(TQry qry, IsolationLevel isolationLevel, Func<TQry, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<IQueryable<TRes>>>> mainHandle, CancellationToken cancellationToken)
        {
            if (mainHandle == null)
                throw new ArgumentNullException($"MainHandle for {typeof(TQry)} not assigned!");

            // The context and transaction are created outside the try, so a failure here
            // propagates as an exception instead of becoming a failed Result.
            var ctx = CreateCtx();

            var tx = await CreateTxAsync(ctx, isolationLevel);

            try
            {
                return await mainHandle(qry, ctx, tx, cancellationToken);
            }
            catch (DbUpdateException ex)
            {
                return await DbUpdateExceptionAsync(ex);
            }
            catch (Exception ex)
            {
                return await GeneralExceptionAsync(ex);
            }
            finally
            {
                // Only the transaction is disposed; this method leaves the context created above
                // undisposed.
                tx?.Dispose();
            }
        }

        public virtual IDbCtxWrapper CreateCtx()
        {
            return DbCtxWrapperFactory.CreateCtx();
        }
        public virtual async Task<ITxWrapper> CreateTxAsync(IDbCtxWrapper ctx, IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
        {
            return await ctx.BeginTransaccioAsync(isolationLevel);
        }
        public virtual async Task<Result<IQueryable<TRes>>> SuccedResponseAsync(IQueryable<TRes> queryData)
        {
            return await Result<IQueryable<TRes>>.SuccessAsync(queryData, "");
        }
        public virtual async Task<Result<IQueryable<TRes>>> FailedResponseAsync(int dbResult)
        {
            var message = GetTranslation(dbResult);
            return await Result<IQueryable<TRes>>.FailAsync(null, message);
        }

        /// <summary>
        /// Shared across calls on the same instance: it stays 0 until a DbUpdateException sets it,
        /// and GeneralExceptionAsync reuses whatever value it last held.
        /// </summary>
        protected int DbIResult = 0;
        public virtual async Task<Result<IQueryable<TRes>>> DbUpdateExceptionAsync(DbUpdateException ex)
        {
            DbIResult = HandleDbExceptions.HandleDbUpdateException(ex);

            LogDbUpdateException(ex);

            return await FailedResponseAsync(DbIResult);
        }
        public virtual async Task<Result<IQueryable<TRes>>> GeneralExceptionAsync(Exception ex)
        {
            LogGeneralException(ex);

            return await FailedResponseAsync(DbIResult);
        }

        public string MethodInvoker = string.Empty;
        public abstract string GetTranslation(int dbResult);
        public abstract void LogError(Exception ex, string message);
        public virtual void LogDbUpdateException(DbUpdateException ex)
        {
            LogError(ex, ComposeLogMessage());
        }
        public virtual void LogGeneralException(Exception ex)
        {
            LogError(ex, ComposeLogMessage());
        }

        /// <summary>
        /// For example, MethodInvoker "X" with a translation "T" produces "X - Invalid Operation -
        /// T"; an empty MethodInvoker makes the line start with " - ".
        /// </summary>
        public virtual string ComposeLogMessage()
        {
            var sb = new System.Text.StringBuilder();

            sb.Append(MethodInvoker);
            sb.Append(" - ");
            sb.Append("Invalid Operation");
            sb.Append(" - ");
            sb.Append(GetTranslation(DbIResult));

            return sb.ToString();
        }
    }

}
