/*
 * Rewrites ODBC type codes held in column values into JDBC type codes while keeping the value's
 * integer width. Five codes get explicit JDBC counterparts, and every other code is cast across by
 * its numeric value. Values that are not byte, short, int or long pass through untouched.
 */
using SqlServerDriver.Backend.Enums;

namespace SqlServerDriver.Backend.Jdbc.ResultSets.Row.Columns.Filters;

internal class DataTypeColumnValueFilter : IColumnValueFilter
{
    /// <summary>
    /// Single shared instance; the private constructor means the filter is reached only through
    /// Instance.
    /// </summary>
    public static DataTypeColumnValueFilter Instance { get; } = new();

    private DataTypeColumnValueFilter()
    {
    }

    public object Convert(object val)
    {
        return val switch
        {
            byte odbcType => (byte) (int) Replace((OdbcType) odbcType),
            short odbcType => (short) (int) Replace((OdbcType) odbcType),
            int odbcType => (int) Replace((OdbcType) odbcType),
            long odbcType => (long) (int) Replace((OdbcType) (int) odbcType),
            _ => val
        };
    }

    private JdbcSqlType Replace(OdbcType odbcType)
    {
        switch (odbcType)
        {
            case OdbcType.GUID:
                return JdbcSqlType.Char;
            case OdbcType.DOUBLE:
                return JdbcSqlType.Double;
            case OdbcType.WCHAR:
                return JdbcSqlType.NChar;
            case OdbcType.WVARCHAR:
                return JdbcSqlType.NVarChar;
            case OdbcType.WLONGVARCHAR:
                return JdbcSqlType.LongNVarChar;
            default:
                return (JdbcSqlType) odbcType;
        }
    }
}
