using SqlServerDriver.Backend.Jdbc.Statements.Parameters;

namespace SqlServerDriver.Backend.Jdbc.Statements.Queries;

/// <summary>
/// What a statement sends to the server for one execution.
/// </summary>
internal interface IStatementQuery
{
    string Sql { get; }
    int QueryTimeout { get; }
}

internal class StatementQuery(string sql, int queryTimeout) : IStatementQuery
{
    public string Sql { get; } = sql;
    public int QueryTimeout { get; } = queryTimeout;
}

/// <summary>
/// SQL whose placeholders are the parameters, named @P1, @P2, ... in their order.
/// </summary>
internal class PreparedStatementQuery(string sql, int queryTimeout, IReadOnlyList<SqlServerStatementParameter> parameters)
    : IStatementQuery
{
    public string Sql { get; } = sql;
    public int QueryTimeout { get; } = queryTimeout;
    public IReadOnlyList<SqlServerStatementParameter> Parameters { get; } = parameters;
}
