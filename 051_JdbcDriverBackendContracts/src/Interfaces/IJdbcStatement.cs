/*
 * Declares the statement contracts. IJdbcStatement holds the limits and the walk over the results
 * of the last execution. The basic kind runs SQL text passed on each call, the prepared kind runs
 * fixed SQL with parameters, and the callable kind can also read out-parameters back.
 */
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;

namespace JdbcDriver.Backend.Contracts.Interfaces
{
    /// <summary>
    /// <p>What every statement does: its settings, and the results of its last execution one by one.</p>
    /// </summary>
    public interface IJdbcStatement
    {
        int FetchSize { get; set; }
        FetchDirection FetchDirection { get; set; }
        int QueryTimeout { get; set; }
        int MaxRows { get; set; }
        int MaxFieldSize { get; set; }
        /// <summary>
        /// Server information messages arrive through a source that callers subscribe to, apart
        /// from the results.
        /// </summary>
        ISource<ServerInformationMessage> InfoMessage { get; }

        /// <summary>
        /// GetNextResult moves to the next result of the last execution. GetResultSet returns null
        /// when the current result has no rows to read, and GetUpdateCount reports the count for an
        /// update.
        /// </summary>
        ExecutionResult GetNextResult();
        IJdbcResultSet? GetResultSet();
        int GetUpdateCount();
        void Cancel();
        void Close();
    }

    public interface IJdbcBasicStatement : IJdbcStatement
    {
        ExecutionResult Execute(string sql);
        ExecuteBatchResult ExecuteBatch(string[] statements);
        IJdbcResultSet ExecuteQuery(string sql);
        int ExecuteUpdate(string sql);
    }

    public interface IJdbcPreparedStatement : IJdbcStatement
    {
        IReadOnlyList<IJdbcStatementParameter> StatementParameters { get; }
        ExecutionResult Execute();
        IJdbcResultSet ExecuteQuery();
        int ExecuteUpdate();
        IReadOnlyCollection<IJdbcStatementParameterMetadata> GetParameterMetadata();
    }

    public interface IJdbcCallableStatement : IJdbcPreparedStatement
    {
        /// <summary>
        /// Out values are read after execution, for parameters that were marked with MarkAsOut.
        /// </summary>
        List<RdGetValueResponse> GetParameterOutValues();
    }

    /// <summary>
    /// <p>One parameter of a statement; its value is taken at the next execution.</p>
    /// </summary>
    public interface IJdbcStatementParameter
    {
        void SetValue(object value, int sqlType);
        /// <summary>
        /// Drops a value that has been set but not yet used by an execution.
        /// </summary>
        void ClearPendingValue();
        void MarkAsOut(int sqlType);
    }

    public interface IJdbcStatementParameterMetadata
    {
        string? Name { get; }
        int SqlType { get; }
        string? TypeName { get; }
        JdbcParameterDirection Direction { get; }
        int Precision { get; }
        int Scale { get; }
        JdbcNullability IsNullable { get; }
        bool IsSigned { get; }
    }
}
