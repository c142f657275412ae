using SqlServerDriver.Backend.Sql.SqlReader;

namespace SqlServerDriver.Backend.Converters.Get;

/// <summary>
/// Reads the value of a column of the reader's current row as a CLR value, DBNull for SQL NULL.
/// </summary>
internal interface IValueGetter
{
    object GetValue(int index, DrainableSqlDataReader reader);
}
