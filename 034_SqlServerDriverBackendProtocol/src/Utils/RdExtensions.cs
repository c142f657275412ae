/*
 * Helpers for Rd endpoints and errors. SetWithHandler installs a synchronous handler whose
 * exceptions are rethrown as database exceptions when the converter recognizes them, and unchanged
 * otherwise. The action overload wraps the handler so that it returns Unit. The ToRd overloads
 * turn exceptions and server messages into wire records.
 */
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rd.Tasks;

namespace SqlServerDriver.Backend.Protocol.Utils;

public static class RdExtensions
{
    public static void SetWithHandler<TReq, TRes>(
        this IRdEndpoint<TReq, TRes> endpoint,
        Func<TReq, TRes> handler,
        IExceptionConverter exceptionConverter,
        IScheduler? cancellationScheduler = null,
        IScheduler? handlerScheduler = null
    )
    {
        endpoint.SetSync((_, req) =>
            {
                try
                {
                    return handler(req);
                }
                catch (Exception e)
                {
                    // A null result means the converter did not recognize the exception as a
                    // database error. In that case the bare throw rethrows the original exception
                    // with its stack trace intact.
                    var dbmsException = exceptionConverter.AsDbmsException(e);
                    if (dbmsException is not null)
                    {
                        throw dbmsException;
                    }

                    throw;
                }
            }, cancellationScheduler: cancellationScheduler,
            handlerScheduler: handlerScheduler);
    }

    /// <summary>
    /// Delegates to the function overload so that both overloads share the same exception
    /// conversion and scheduler arguments.
    /// </summary>
    public static void SetWithHandler<TReq>(
        this IRdEndpoint<TReq, Unit> endpoint,
        Action<TReq> handler,
        IExceptionConverter exceptionConverter,
        IScheduler? cancellationScheduler = null,
        IScheduler? handlerScheduler = null
    ) => endpoint.SetWithHandler(req =>
        {
            handler(req);
            return Unit.Instance;
        },
        exceptionConverter,
        cancellationScheduler: cancellationScheduler,
        handlerScheduler: handlerScheduler);

    /// <summary>
    /// A recognized exception sends its error number, state code and message. Any other exception
    /// sends its full ToString text, which includes the type and the stack trace.
    /// </summary>
    public static RdError ToRd(
        this IExceptionConverter converter,
        Exception exception
    ) => converter.AsDbmsException(exception) is { } dbmsException
        ? new RdDbmsError(dbmsException.ErrorNumber, dbmsException.StateCode, dbmsException.Message)
        : new RdApplicationError(exception.ToString());


    public static RdServerInformationMessage ToRd(
        this ServerInformationMessage message
    ) => new(message.Message, message.StateCode, message.Number);
}
