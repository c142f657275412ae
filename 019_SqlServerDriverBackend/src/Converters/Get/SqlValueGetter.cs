using System.Data.SqlTypes;
using SqlServerDriver.Backend.Sql.SqlReader;

namespace SqlServerDriver.Backend.Converters.Get;

/// <summary>
/// Takes the value from the provider's SQL type. A decimal keeps all its digits as text, since a
/// CLR decimal holds fewer than the server's 38.
/// </summary>
internal class SqlValueGetter : IValueGetter
{
    public static SqlValueGetter Instance { get; } = new();

    public object GetValue(int index, DrainableSqlDataReader reader)
    {
        return reader.GetSqlValue(index) switch
        {
            INullable { IsNull: true } => DBNull.Value,
            SqlDecimal value => value.ToString(),
            SqlString value => value.Value,
            SqlInt64 value => value.Value,
            SqlInt32 value => value.Value,
            SqlInt16 value => value.Value,
            SqlByte value => value.Value,
            SqlBoolean value => value.Value,
            SqlDouble value => value.Value,
            SqlSingle value => value.Value,
            SqlMoney value => value.Value,
            SqlDateTime value => value.Value,
            SqlGuid value => value.Value,
            SqlBinary value => value.Value,
            SqlXml value => value.Value,
            SqlChars value => new string(value.Value),
            SqlBytes value => value.Value,
            var value => value
        };
    }
}
