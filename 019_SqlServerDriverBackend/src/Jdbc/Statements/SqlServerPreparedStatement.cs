/*
 * Takes SQL once, rewrites its '?' placeholders to @P1, @P2 and so on, and makes one parameter
 * object for each placeholder. Callers set values on those objects between executions. Every
 * execution builds a PreparedStatementQuery from the rewritten SQL, the timeout and the same
 * parameter array. It then runs the query through the base class like any other statement.
 */
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Jdbc.Statements.Execution;
using SqlServerDriver.Backend.Jdbc.Statements.Execution.Interfaces;
using SqlServerDriver.Backend.Jdbc.Statements.Parameters;
using SqlServerDriver.Backend.Jdbc.Statements.Queries;

namespace SqlServerDriver.Backend.Jdbc.Statements;

/// <summary>
/// A statement given its SQL once, with '?' placeholders whose values are set between executions.
/// </summary>
internal class SqlServerPreparedStatement : SqlServerStatement<PreparedStatementQuery>, IJdbcPreparedStatement
{
    private readonly IPreparedStatementExecutor _executor;
    private readonly string _sql;
    private readonly SqlServerStatementParameter[] _parameters;

    public SqlServerPreparedStatement(SqlServerConnection connection, string sql, JdbcResultSetType type, JdbcResultSetConcurrency concurrency,
        JdbcResultSetHoldability holdability, int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout)
        : base(connection, type, concurrency, holdability, maxFieldSize, maxRows, fetchSize, fetchDirection, queryTimeout)
    {
        _executor = new PreparedStatementExecutor(connection);
        // TranslateSql runs before the placeholders are replaced, and the count of replaced
        // placeholders sets how many parameters there are.
        _sql = SqlPlaceholders.Replace(TranslateSql(sql), out var count);
        // Parameter i stands for placeholder @P(i + 1).
        _parameters = Enumerable.Range(0, count).Select(index => new SqlServerStatementParameter(index)).ToArray();
    }

    public IReadOnlyList<IJdbcStatementParameter> StatementParameters => _parameters;

    protected IReadOnlyList<SqlServerStatementParameter> Parameters => _parameters;

    public ExecutionResult Execute() => Run(Query(), _executor.Execute);

    public IJdbcResultSet ExecuteQuery() => RunQuery(Query(), _executor.Execute);

    public int ExecuteUpdate() => RunUpdate(Query(), _executor.Execute);

    public IReadOnlyCollection<IJdbcStatementParameterMetadata> GetParameterMetadata() => _parameters;

    /// <summary>
    /// By default the SQL is used as given.
    /// </summary>
    protected virtual string TranslateSql(string sql) => sql;

    /// <summary>
    /// The same parameter objects are passed every time, so values persist between executions until
    /// changed or cleared.
    /// </summary>
    private PreparedStatementQuery Query() => new(_sql, QueryTimeout, _parameters);
}
