using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Exceptions;
using MyApp.Common.Wrapper;
using MyApp.Domain.Contracts;
using MyApp.Domain.Exceptions;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace MyApp.Exercicis.StdFormPlugin.Infrastructure
{
    /// <summary>
    /// Base class for tansactionals handlers, with high levell throw/catching capabilities.
    /// When using handlers with different types of dependencies this class is not recommended.
    /// </summary>
    public abstract class AltaReqHandlerBase<TEntity, TReq, TRes> where TEntity: IDbEntity
        where TReq: IFeatureReq
        where TRes: class
    {
        protected IDbCtxWrapperFactory DbCtxWrapperFactory;
        /// <summary>
        /// Set only by DbUpdateExceptionAsync and kept on the instance, so a later general
        /// exception reports the last stored code, or 0 if none was stored.
        /// </summary>
        protected int DbIResult = 0;

        /// <summary>
        /// Used to log the errors and know where the exception comes from
        /// </summary>
        public string MethodInvoker = string.Empty;

        /// <summary>
        /// Delegate that has to be implemented to the main handler. 
        /// DbCtx and Transactions are managed in ExecuteHandlerAsync() based on principle atomic operation is needed.
        /// </summary>
        public Func<TReq, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<TRes>>>
            MainHandleDelegate;

        /// <summary>
        /// Inject the DbCtxWrapperFactory to be able to comunicate with the database
        /// </summary>
        /// <param name="dbCtxWrapperFactory"></param>
        public AltaReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory)
        {
            DbCtxWrapperFactory = dbCtxWrapperFactory ?? throw new ArgumentNullException("CtxWrapperFactory not injected!");
        }

        /// <summary>
        /// Method to be used in subclass where its queryHendler method (tipically the method Handler for MediatR)
        /// should be built this way
        /// async Task<Result<T>> Handle(TReq request, CancellationToken cancellationToken)
        /// {
        ///     return await ExecuteHandlerAsync (request, cancellationToken);
        /// }
        /// </summary>
        /// <param name="req"></param>
        /// <param name="mainHandle">It is the method to be executed within the data and transactions context CancellationToken cancellationToken</param>
        /// <returns>On Success -> Result<T>.Succes(data)</returns>
        public virtual async Task<Result<TRes>> ExecuteHandlerAsync(TReq req, IsolationLevel isolationLevel,
            Func<TReq, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<TRes>>> mainHandle,
             CancellationToken cancellationToken)
        {
           
            // Checked before the context is created, so a missing delegate throws with nothing to
            // dispose.
            if (mainHandle is null)
                throw new ArgumentNullException($"MainHandle for {typeof(TReq)} not assigned!");
                
            using IDbCtxWrapper ctx = CreateCtx();
                
            using  ITxWrapper tx = await CreateTxAsync(ctx, isolationLevel);

            // Only the delegate runs inside the try; failures in CreateCtx or CreateTxAsync reach
            // the caller. This method never commits, so committing through tx is left to
            // mainHandle.
            try
            {
                return await mainHandle(req, ctx, tx, cancellationToken);
            }
            catch (InvalidEntityOperationException ex)
            {
                // The specific catches must stay ahead of the Exception catch, which would
                // otherwise take them.
                return await InvalidEntityOperationAsync(ex);
            }
            catch (DbUpdateException ex)
            {
                return await DbUpdateExceptionAsync(ex);
            }
            catch (Exception ex)
            {
                // This also catches OperationCanceledException, so cancellation returns a failed
                // result instead of throwing.
                return await GeneralExceptionAsync(ex);
            }
            
        }

        /// <summary>
        /// Should be created generally at the DbCtxWrapperFactory with some kind of inject
        /// </summary>
        /// <returns></returns>
        public virtual IDbCtxWrapper CreateCtx()
        {
            return DbCtxWrapperFactory.CreateCtx();
        }

        /// <summary>
        /// Creating Tx is always standarised. With the proper IDbCtxWrapper this should work fine, 
        /// but in some cases in those where transactions are managed at the db side this might
        /// need to be overriden
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="isolationLevel"></param>
        /// <returns></returns>
        public virtual async Task<ITxWrapper> CreateTxAsync(IDbCtxWrapper ctx, IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
        {
            // The default applies only to direct calls; ExecuteHandlerAsync always passes its own
            // level.
            return await ctx.BeginTransaccioAsync(isolationLevel);
        }

        public virtual async Task<Result<TRes>> SuccedResponseAsync()
        {
            // Code 1 is the success translation, matching IsDbSuccess treating 1 or more as
            // success.
            string message = GetTranslation(1);
            return await Result<TRes>.SuccessAsync(CreateSuccedResponse(message), message);
        }

        public virtual async Task<Result<TRes>> FailedResponseAsync(int dbResult)
        {
            string message = GetTranslation(dbResult);
            return await Result<TRes>.FailAsync(CreateFailedResponse(message), message);
        }

        public virtual async Task<Result<TRes>> InvalidEntityOperationAsync(InvalidEntityOperationException ex)
        {
            // Already logged in HandleDbUpdateException Exception
            string message = ex.Message;
            // The exception text is returned untranslated, and DbIResult is left unchanged.
            return await Result<TRes>.FailAsync(CreateFailedResponse(message), message);
        }

        public virtual async Task<Result<TRes>> DbUpdateExceptionAsync(DbUpdateException ex)
        {
            // The code must be stored before logging, because ComposeLogMessage translates
            // DbIResult.
            DbIResult = HandleDbExceptions.HandleDbUpdateException(ex);
            LogDbUpdateException(ex);
            return await FailedResponseAsync(DbIResult);
        }

        public virtual async Task<Result<TRes>> GeneralExceptionAsync(Exception ex)
        {
            LogGeneralException(ex);
            return await FailedResponseAsync(DbIResult);
        }

        /// <summary>
        /// Used in combiantion for the pair TxBeing, Commit and Rollback
        /// To be applied in eventual IRepository tx implementation
        /// </summary>
        /// <param name="dbResult"></param>
        /// <returns></returns>
        public virtual bool IsDbSuccess(int dbResult)
        {
            // For example, 1 or 3 gives true; 0 or -1 gives false.
            return (dbResult >= 1) ? true : false;
        }

        public virtual void LogDbUpdateException(DbUpdateException ex)
        {
            LogError(ex, ComposeLogMessage());
        }

        public virtual void LogGeneralException(Exception ex)
        {
            LogError(ex, ComposeLogMessage());
        }

        public virtual string ComposeLogMessage()
        {
            // With MethodInvoker "Alta" this yields "Alta - Invalid Operation - " plus the
            // translation of DbIResult; an empty MethodInvoker starts the line with " - ".
            System.Text.StringBuilder msg = new System.Text.StringBuilder(MethodInvoker);
            msg.Append(" - ");
            msg.Append("Invalid Operation");
            msg.Append(" - ");
            msg.Append(GetTranslation(DbIResult));
            return msg.ToString();
        }

        abstract public TRes CreateSuccedResponse(string message);
        abstract public TRes CreateFailedResponse(string message);
        /// <summary>
        /// Receives 1 for success and DbIResult otherwise, which may be 0 when no database code was
        /// stored.
        /// </summary>
        abstract public string GetTranslation(int dbResult);
        abstract public void LogError(Exception ex, string message);

    }
}
