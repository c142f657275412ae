/*
 * Operations shared by the basic, prepared and callable statement states: fetch, timeout and size
 * settings, closing, cancelling, stepping to the next result, reading the current result set or
 * update count, and subscribing to server information messages.
 */
using System;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements;

/// <summary>
/// Represents statement, extracted from <see cref="IJdbcBasicStatement"/>, <see cref="IJdbcPreparedStatement"/>, <see cref="IJdbcCallableStatement"/>
/// </summary>
public interface IProtocolStatementState
{
    void SetFetchSize(int fetchSize);
    void SetFetchDirection(int direction);
    void SetQueryTimeout(int queryTimeout);
    void SetMaxRows(int maxRows);
    void SetMaxFieldSize(int maxFieldSize);
    void Close();
    void Cancel();
    ExecutionResult GetNextResult();
    IJdbcResultSet GetResultSet();
    int GetUpdateCount();
    void ListenToMessages(Action<ServerInformationMessage> onMessage);
}
