/*
 * Declares a cache that maps a prepared statement query to an integer handle, filled from a
 * prepared cursor.
 */
using SqlServerDriver.Backend.Jdbc.Statements.Queries;
using SqlServerDriver.Backend.Sql.Cursors.Prepared;

namespace SqlServerDriver.Backend.Sql.Cursors.NotDeclared.Cached.Cache;

internal interface IStatementsHandleCache
{
    int? FindHandle(PreparedStatementQuery query);

    void AddHandle(PreparedCursor cursor, PreparedStatementQuery query);
}
