namespace SqlServerDriver.Backend.Sql.Cursors.Prepared;

/// <summary>
/// A server cursor of a prepared statement, whose handle the statements' handle cache keeps.
/// </summary>
internal class PreparedCursor
{
}
