/*
 * Contract for running a plain StatementQuery and returning a StatementExecutionResultReader over
 * its outcome.
 */
using SqlServerDriver.Backend.Jdbc.Statements.Queries;
using SqlServerDriver.Backend.Jdbc.Statements.Readers;

namespace SqlServerDriver.Backend.Jdbc.Statements.Execution.Interfaces;

internal interface IBasicStatementExecutor
{
    StatementExecutionResultReader Execute(StatementQuery statementQuery);
}
