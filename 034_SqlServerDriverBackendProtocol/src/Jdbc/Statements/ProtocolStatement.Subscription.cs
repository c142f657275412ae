/*
 * Binds the statement's remote calls to its handlers. Each common call gets its handler, with
 * ExceptionConverter applied to any failure. Close is advised for the statement's lifetime. Last,
 * the concrete statement binds its own calls.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Pooling;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements;

internal abstract partial class ProtocolStatement<T, TRd, TState>
{
    /// <summary>
    /// Binds the calls every statement has, then the ones of the concrete statement.
    /// </summary>
    private void Subscribe()
    {
        RdModel.GetNextResult.SetWithHandler(HandleExecute, ExceptionConverter);
        RdModel.GetResultSet.SetWithHandler(HandleGetResultSet, ExceptionConverter);
        RdModel.GetUpdateCount.SetWithHandler(HandleGetUpdateCount, ExceptionConverter);
        RdModel.SetFetchSize.SetWithHandler(HandleSetFetchSize, ExceptionConverter);
        RdModel.SetFetchDirection.SetWithHandler(HandleSetFetchDirection, ExceptionConverter);
        RdModel.SetQueryTimeout.SetWithHandler(HandleSetQueryTimeout, ExceptionConverter);
        RdModel.SetMaxRows.SetWithHandler(HandleSetMaxRows, ExceptionConverter);
        RdModel.SetMaxFieldSize.SetWithHandler(HandleSetMaxFieldSize, ExceptionConverter);
        RdModel.Cancel.SetWithHandler(HandleCancel, ExceptionConverter);
        // Close is subscribed with Advise for the lifetime instead of being bound like the calls,
        // so ExceptionConverter does not apply to it.
        RdModel.Close.Advise(Lifetime, HandleClose);

        SubscribeSpecific();
    }
}
