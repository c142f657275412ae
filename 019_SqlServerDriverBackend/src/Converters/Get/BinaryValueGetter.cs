/*
 * Reads a binary column as SqlBinary so that SQL NULL can be told apart, returning DBNull for it
 * and the byte array otherwise. One shared, stateless instance serves every call.
 */
using System.Data.SqlTypes;
using SqlServerDriver.Backend.Sql.SqlReader;

namespace SqlServerDriver.Backend.Converters.Get;

/// <summary>
/// Binary columns are read as their bytes.
/// </summary>
internal class BinaryValueGetter : IValueGetter
{
    public static BinaryValueGetter Instance { get; } = new();

    public object GetValue(int index, DrainableSqlDataReader reader)
    {
        var value = (SqlBinary) reader.GetSqlBinary(index);
        return value.IsNull ? DBNull.Value : value.Value;
    }
}
