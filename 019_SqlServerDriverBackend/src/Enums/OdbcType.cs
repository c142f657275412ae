namespace SqlServerDriver.Backend.Enums;

/// <summary>
/// ODBC's SQL type codes, as the server's catalog procedures report them.
/// </summary>
internal enum OdbcType
{
    GUID = -11,
    WLONGVARCHAR = -10,
    WVARCHAR = -9,
    WCHAR = -8,
    DOUBLE = 8
}
