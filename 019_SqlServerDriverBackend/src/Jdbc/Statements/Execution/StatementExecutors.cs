using System.Data;
using SqlServerDriver.Backend.Jdbc.Statements.Execution.Interfaces;
using SqlServerDriver.Backend.Jdbc.Statements.Queries;
using SqlServerDriver.Backend.Jdbc.Statements.Readers;

namespace SqlServerDriver.Backend.Jdbc.Statements.Execution;

/// <summary>
/// Runs a statement's SQL as it is, as one batch.
/// </summary>
internal class BasicStatementExecutor(SqlServerConnection connection) : IBasicStatementExecutor
{
    public StatementExecutionResultReader Execute(StatementQuery statementQuery)
    {
        var command = connection.CreateCommand(statementQuery.Sql, statementQuery.QueryTimeout);
        return new StatementExecutionResultReader(connection.ExecuteReader(command));
    }
}

/// <summary>
/// Runs a statement with its parameters as the provider's parameters; out parameters get their
/// values once all results are read.
/// </summary>
internal class PreparedStatementExecutor(SqlServerConnection connection) : IPreparedStatementExecutor
{
    public StatementExecutionResultReader Execute(PreparedStatementQuery statementQuery)
    {
        var command = connection.CreateCommand(statementQuery.Sql, statementQuery.QueryTimeout);

        foreach (var parameter in statementQuery.Parameters)
        {
            command.Parameters.Add(parameter.ToSqlParameter());
        }

        return new StatementExecutionResultReader(connection.ExecuteReader(command));
    }
}
