/*
 * Runs SQL that is given at each call. Execute, ExecuteQuery and ExecuteUpdate wrap the SQL and
 * the current QueryTimeout in a StatementQuery. They pass it with the executor's Execute to the
 * base class, which runs it and reads the first outcome. ExecuteBatch reuses ExecuteUpdate for
 * each statement.
 */
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Jdbc.Statements.Execution;
using SqlServerDriver.Backend.Jdbc.Statements.Execution.Interfaces;
using SqlServerDriver.Backend.Jdbc.Statements.Queries;

namespace SqlServerDriver.Backend.Jdbc.Statements;

/// <summary>
/// A statement that is given its SQL at each execution.
/// </summary>
internal class SqlServerBasicStatement : SqlServerStatement<StatementQuery>, IJdbcBasicStatement
{
    private readonly IBasicStatementExecutor _executor;

    public SqlServerBasicStatement(SqlServerConnection connection, JdbcResultSetType type, JdbcResultSetConcurrency concurrency,
        JdbcResultSetHoldability holdability, int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout)
        : base(connection, type, concurrency, holdability, maxFieldSize, maxRows, fetchSize, fetchDirection, queryTimeout)
    {
        // The executor only holds the connection; the SQL comes with each query.
        _executor = new BasicStatementExecutor(connection);
    }

    public ExecutionResult Execute(string sql) => Run(Query(sql), _executor.Execute);

    public IJdbcResultSet ExecuteQuery(string sql) => RunQuery(Query(sql), _executor.Execute);

    public int ExecuteUpdate(string sql) => RunUpdate(Query(sql), _executor.Execute);

    /// <summary>
    /// Runs the statements one by one; the first that fails ends the batch, with the counts of the
    /// ones before it.
    /// </summary>
    public ExecuteBatchResult ExecuteBatch(string[] statements)
    {
        var results = new List<int>();

        foreach (var statement in statements)
        {
            try
            {
                // Each statement goes through ExecuteUpdate, so one that returns a result set
                // throws and ends the batch.
                results.Add(ExecuteUpdate(statement));
            }
            catch (Exception e)
            {
                // The statements after the failing one are not run; the returned counts cover only
                // the ones that succeeded.
                return new ExecuteBatchResult(results.ToArray(), e);
            }
        }

        return new ExecuteBatchResult(results.ToArray());
    }

    /// <summary>
    /// QueryTimeout is read at each call, so changing it affects the next execution.
    /// </summary>
    private StatementQuery Query(string sql) => new(sql, QueryTimeout);
}
