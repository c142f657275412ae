/*
 * Contract for running a PreparedStatementQuery, separate from the plain-query executor, returning
 * a StatementExecutionResultReader.
 */
using SqlServerDriver.Backend.Jdbc.Statements.Queries;
using SqlServerDriver.Backend.Jdbc.Statements.Readers;

namespace SqlServerDriver.Backend.Jdbc.Statements.Execution.Interfaces;

internal interface IPreparedStatementExecutor
{
    StatementExecutionResultReader Execute(PreparedStatementQuery statementQuery);
}
