using System.Data;
using System.Data.Common;

namespace SqlServerDriver.Backend.Utils;

internal static class SqlExtensions
{
    /// <summary>
    /// Quotes a name as a SQL Server identifier: "a]b" gives "[a]]b]".
    /// </summary>
    public static string EscapeSqlId(this string id)
    {
        return "[" + id.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// The column's server type, from its type name; a name with dots is a user-defined CLR type.
    /// </summary>
    public static SqlDbType GetSqlDbType(this DbColumn column)
    {
        var typeName = column.DataTypeName ?? string.Empty;

        switch (typeName.ToLowerInvariant())
        {
            case "numeric":
                return SqlDbType.Decimal;
            case "sql_variant":
                return SqlDbType.Variant;
            case "rowversion":
                return SqlDbType.Timestamp;
            case "sysname":
                return SqlDbType.NVarChar;
        }

        if (Enum.TryParse<SqlDbType>(typeName, true, out var sqlDbType))
        {
            return sqlDbType;
        }

        return typeName.Contains('.') ? SqlDbType.Udt : SqlDbType.Variant;
    }
}
