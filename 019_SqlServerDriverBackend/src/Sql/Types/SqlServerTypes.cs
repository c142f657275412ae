/*
 * Holds one shared registry of the server's built-in type names, each with its provider type,
 * editability and default sizes. Names are matched without regard to case. Of trims a name before
 * looking it up, so " INT " and "int" give the same shared instance.
 */
using System.Data;

namespace SqlServerDriver.Backend.Sql.Types;

/// <summary>
/// The server's types by name; a name it does not know is a user-defined CLR type.
/// </summary>
internal static class SqlServerTypes
{
    /// <summary>
    /// Aliases share a provider type: numeric maps like decimal, sysname like nvarchar, and
    /// rowversion like timestamp. timestamp and rowversion are the only non-editable entries.
    /// ToDictionary throws on a repeated name, so each name may appear only once.
    /// </summary>
    private static readonly Dictionary<string, SqlServerType> Types = new List<SqlServerType>
    {
        new("bigint", SqlDbType.BigInt, true, false, 0, 19, 20),
        new("int", SqlDbType.Int, true, false, 0, 10, 11),
        new("smallint", SqlDbType.SmallInt, true, false, 0, 5, 6),
        new("tinyint", SqlDbType.TinyInt, true, false, 0, 3, 3),
        new("bit", SqlDbType.Bit, true, false, 0, 1, 1),
        new("decimal", SqlDbType.Decimal, true, true),
        new("numeric", SqlDbType.Decimal, true, true),
        new("money", SqlDbType.Money, true, false, 4, 19, 21),
        new("smallmoney", SqlDbType.SmallMoney, true, false, 4, 10, 12),
        new("float", SqlDbType.Float, true, false, null, 15, 22),
        new("real", SqlDbType.Real, true, false, null, 7, 13),
        new("char", SqlDbType.Char, true, true),
        new("varchar", SqlDbType.VarChar, true, true),
        new("text", SqlDbType.Text, true, true),
        new("nchar", SqlDbType.NChar, true, true),
        new("nvarchar", SqlDbType.NVarChar, true, true),
        new("sysname", SqlDbType.NVarChar, true, true),
        new("ntext", SqlDbType.NText, true, true),
        new("binary", SqlDbType.Binary, true, true),
        new("varbinary", SqlDbType.VarBinary, true, true),
        new("image", SqlDbType.Image, true, true),
        new("uniqueidentifier", SqlDbType.UniqueIdentifier, true, false, 0, 36, 36),
        new("date", SqlDbType.Date, true, false, 0, 10, 10),
        new("time", SqlDbType.Time, true, false),
        new("datetime", SqlDbType.DateTime, true, false, 3, 23, 23),
        new("datetime2", SqlDbType.DateTime2, true, false),
        new("smalldatetime", SqlDbType.SmallDateTime, true, false, 0, 16, 16),
        new("datetimeoffset", SqlDbType.DateTimeOffset, true, false),
        new("timestamp", SqlDbType.Timestamp, false, false, 0, 8, 16),
        new("rowversion", SqlDbType.Timestamp, false, false, 0, 8, 16),
        new("xml", SqlDbType.Xml, true, false),
        new("sql_variant", SqlDbType.Variant, true, false),
        new Json()
    }.ToDictionary(type => type.Name, StringComparer.OrdinalIgnoreCase);

    public static SqlServerType Of(string name)
    {
        // An unknown name does not raise an error. It gives a new Udt type on every call: not
        // editable, not measurable, with no default sizes, and carrying the trimmed name.
        return Types.TryGetValue(name.Trim(), out var type) ? type : new SqlServerType(name.Trim(), SqlDbType.Udt, false, false);
    }
}
