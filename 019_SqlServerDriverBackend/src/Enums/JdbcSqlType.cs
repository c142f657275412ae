namespace SqlServerDriver.Backend.Enums;

/// <summary>
/// JDBC's SQL type codes (java.sql.Types), the ones the frontend reads.
/// </summary>
internal enum JdbcSqlType
{
    LongNVarChar = -16,
    NChar = -15,
    NVarChar = -9,
    Bit = -7,
    TinyInt = -6,
    BigInt = -5,
    LongVarBinary = -4,
    VarBinary = -3,
    Binary = -2,
    LongVarChar = -1,
    Char = 1,
    Numeric = 2,
    Decimal = 3,
    Integer = 4,
    SmallInt = 5,
    Real = 7,
    Double = 8,
    VarChar = 12,
    Date = 91,
    Time = 92,
    Timestamp = 93,
    Other = 1111,
    SqlXml = 2009,
    TimestampWithTimezone = 2014
}
