/*
 * Wraps a caller-supplied handler delegate in a new database context and transaction, and converts
 * any exception the delegate throws into a failed Result instead of propagating it.
 * ExecuteHandlerAsync asks the injected factory for a context, starts a transaction at the given
 * isolation level and awaits the delegate. When it throws, the exception type picks
 * InvalidEntityOperationAsync, DbUpdateExceptionAsync or GeneralExceptionAsync. Abstract members
 * let subclasses build the payloads, translate result codes and log. DbIResult is per-instance
 * state read by the general-error path and ComposeLogMessage after the database-error path sets
 * it, so it persists across calls on one instance.
 */
using System.Data;
using System.Text;

using Microsoft.EntityFrameworkCore;

using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;

using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Exceptions;
using MyApp.Domain.Contracts;
using MyApp.Domain.Exceptions;
using MyApp.Common.Wrapper;

namespace MyApp.Exercicis.StdFormPlugin.Infrastructure;

public abstract class ModificarReqHandlerBase<TEntity, TReq, TRes> 
    where TEntity : IDbEntity
    where TReq : IFeatureReq
    where TRes: class
{
    protected IDbCtxWrapperFactory DbCtxWrapperFactory;
    /// <summary>
    /// Matches the mainHandle parameter of ExecuteHandlerAsync and can be passed straight to it;
    /// ExecuteHandlerAsync uses only the parameter.
    /// </summary>
    public Func<TReq, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<TRes>>>? MainHandleDelegate;

    public ModificarReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory)
    {
        // Rejecting null here means later CreateCtx calls always have a factory.
        DbCtxWrapperFactory = dbCtxWrapperFactory
            ?? throw new ArgumentNullException("CtxWrapperFactory not injected!");
    }

    // Calling a Delegate that contains the commond process
    public virtual async Task<Result<TRes>> ExecuteHandlerAsync(TReq req,
                                                                IsolationLevel isolationLevel,
                                                                Func<TReq, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<TRes>>>? mainHandle,
                                                                CancellationToken cancellationToken)
    {
        Result<TRes> res;
        // Tested before opening anything, so a missing handler leaves no context or transaction
        // behind.
        if (mainHandle == null)
            throw new ArgumentNullException($"MainHandle for {typeof(TReq)} not assigned!");

        using IDbCtxWrapper ctx = CreateCtx();
        // Both resources are disposed on every exit, the early success return included; failures
        // while creating them are outside the try and go to the caller as thrown.
        using (ITxWrapper tx = await CreateTxAsync(ctx, isolationLevel))
        {
            // catch (Exception) must stay last; it receives every other exception from the
            // delegate, including cancellation.
            try
            {
                // Calling the main handler process
                return await mainHandle(req, ctx, tx, cancellationToken);
            }
            catch (InvalidEntityOperationException ex)
            {
                // Uses the exception text directly as the message; nothing is logged or
                // translated.
                res = await InvalidEntityOperationAsync(ex);
            }
            catch (DbUpdateException ex)
            {
                // Converts the error to a numeric code, logs, then answers with that code's
                // translation.
                res = await DbUpdateExceptionAsync(ex);
            }
            catch (Exception ex)
            {
                // Uses the current value of DbIResult for its message.
                res = await GeneralExceptionAsync(ex);
            }

        }

        // Only a catch block leads here; the success path returns inside the try.
        return res;
    }

    /// <summary>
    /// Subclasses create the payload; the Result helpers pair it with the same message.
    /// </summary>
    public abstract TRes CreateSuccedResponse(string message);
    public abstract TRes CreateFailedResponse(string message);

    public virtual IDbCtxWrapper CreateCtx() => DbCtxWrapperFactory.CreateCtx();

    public virtual async Task<ITxWrapper> CreateTxAsync(IDbCtxWrapper ctx,
                                                        IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
    {
        // ExecuteHandlerAsync always supplies the level, so the ReadCommitted default matters only
        // for direct calls.
        return await ctx.BeginTransaccioAsync(isolationLevel);
    }

    /// <summary>
    /// Begins at 0 and is written only by DbUpdateExceptionAsync; no shown code sets it back.
    /// </summary>
    protected int DbIResult = 0;

    public virtual async Task<Result<TRes>> SuccedResponseAsync()
    {
        // Uses code 1, the smallest value IsDbSuccess counts as success.
        string message = GetTranslation(1); // Valors per defecte
        return await Result<TRes>.SuccessAsync(CreateSuccedResponse(message), message);
    }

    public virtual async Task<Result<TRes>> FailedResponseAsync(int dbResult)
    {
        string message = GetTranslation(dbResult);
        return await Result<TRes>.FailAsync(CreateFailedResponse(message), message);
    }

    public virtual async Task<Result<TRes>> InvalidEntityOperationAsync(InvalidEntityOperationException ex)
    {
        string message = ex.Message;
        return await Result<TRes>.FailAsync(CreateFailedResponse(message), message);
    }

    public virtual async Task<Result<TRes>> DbUpdateExceptionAsync(DbUpdateException ex)
    {
        // Set before logging since ComposeLogMessage translates DbIResult.
        DbIResult = HandleDbExceptions.HandleDbUpdateException(ex);
        LogDbUpdateException(ex);
        return await FailedResponseAsync(DbIResult);
    }

    public virtual async Task<Result<TRes>> GeneralExceptionAsync(Exception ex)
    {
        LogGeneralException(ex);
        // Gives the translation of 0 on a new instance, or of the last database error code if one
        // occurred earlier.
        return await FailedResponseAsync(DbIResult);
    }

    /// <summary>
    /// Success means a code of at least 1: -1 and 0 are false, 1 and 3 are true.
    /// </summary>
    public virtual bool IsDbSuccess(int dbResult) => dbResult < 1 ? false : true;

    /// <summary>
    /// Leads the log line; when empty the line begins " - Invalid Operation - ".
    /// </summary>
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

    public virtual string ComposeLogMessage()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(MethodInvoker);
        sb.Append(" - ");
        sb.Append("Invalid Operation");
        sb.Append(" - ");
        // A separate GetTranslation call from the one building the response message.
        sb.Append(GetTranslation(DbIResult));
        return sb.ToString();
    }

}
