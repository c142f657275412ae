/*
 * Declares a pair of hooks, one before and one after a statement runs, each given the connection
 * and the statement; the constraints tie each statement type to its query type.
 */
using SqlServerDriver.Backend.Jdbc;
using SqlServerDriver.Backend.Jdbc.Statements;
using SqlServerDriver.Backend.Jdbc.Statements.Queries;

namespace SqlServerDriver.Backend.Sql.Queries;

internal interface IQueryExecutionHandler<TStatement, TStatementQuery>
    where TStatement : SqlServerStatement<TStatementQuery>
    where TStatementQuery : class, IStatementQuery
{
    void BeforeExecution(
        SqlServerConnection connection,
        TStatement statement);

    void AfterExecution(
        SqlServerConnection connection,
        TStatement statement);
}
