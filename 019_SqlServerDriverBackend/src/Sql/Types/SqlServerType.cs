/*
 * Describes one server data type: its provider SqlDbType, whether it is editable or measurable,
 * and its default sizes. From these it derives the JDBC type code, signedness and searchability
 * reported for columns. Instances never change. With builds a new instance that carries one
 * column's precision, scale and display size, taken from DbColumn metadata and falling back to the
 * registered defaults. GetPrecision, GetScale and GetDisplaySize are shortcuts through With.
 */
using System.Data;
using System.Data.Common;
using SqlServerDriver.Backend.Enums;

namespace SqlServerDriver.Backend.Sql.Types;

/// <summary>
/// A SQL Server data type: its name, its provider type and the sizes of one column of it. The type
/// of a column is the registered type taken with that column's sizes.
/// </summary>
internal class SqlServerType
{
    /// <summary>
    /// Scale, precision and display size are null where the registered type gives no default. With
    /// later fills them from the column.
    /// </summary>
    public SqlServerType(string name, SqlDbType sqlDbType, bool isEditable, bool isMeasurable, int? scale = null,
        int? precision = null, int? displaySize = null)
    {
        Name = name;
        SqlDbType = sqlDbType;
        IsEditable = isEditable;
        IsMeasurable = isMeasurable;
        Scale = scale;
        Precision = precision;
        DisplaySize = displaySize;
    }

    public string Name { get; }
    public SqlDbType SqlDbType { get; }
    public bool IsEditable { get; }
    /// <summary>
    /// Measurable types take their precision from each column, not from the registered default.
    /// </summary>
    public bool IsMeasurable { get; }
    public int? Scale { get; }
    public int? Precision { get; }
    public int? DisplaySize { get; }

    /// <summary>
    /// The JDBC type code the frontend reads for this type.
    /// </summary>
    public JdbcSqlType DbType => SqlDbType switch
    {
        SqlDbType.BigInt => JdbcSqlType.BigInt,
        SqlDbType.Int => JdbcSqlType.Integer,
        SqlDbType.SmallInt => JdbcSqlType.SmallInt,
        SqlDbType.TinyInt => JdbcSqlType.TinyInt,
        SqlDbType.Bit => JdbcSqlType.Bit,
        SqlDbType.Decimal => JdbcSqlType.Decimal,
        SqlDbType.Money or SqlDbType.SmallMoney => JdbcSqlType.Decimal,
        SqlDbType.Float => JdbcSqlType.Double,
        SqlDbType.Real => JdbcSqlType.Real,
        SqlDbType.Char => JdbcSqlType.Char,
        SqlDbType.VarChar => JdbcSqlType.VarChar,
        SqlDbType.Text => JdbcSqlType.LongVarChar,
        SqlDbType.NChar => JdbcSqlType.NChar,
        SqlDbType.NVarChar or SqlDbType.Json => JdbcSqlType.NVarChar,
        SqlDbType.NText => JdbcSqlType.LongNVarChar,
        SqlDbType.UniqueIdentifier => JdbcSqlType.Char,
        SqlDbType.Date => JdbcSqlType.Date,
        SqlDbType.Time => JdbcSqlType.Time,
        SqlDbType.DateTime or SqlDbType.DateTime2 or SqlDbType.SmallDateTime => JdbcSqlType.Timestamp,
        SqlDbType.DateTimeOffset => JdbcSqlType.TimestampWithTimezone,
        SqlDbType.Binary or SqlDbType.Timestamp => JdbcSqlType.Binary,
        SqlDbType.VarBinary or SqlDbType.Udt => JdbcSqlType.VarBinary,
        SqlDbType.Image => JdbcSqlType.LongVarBinary,
        SqlDbType.Xml => JdbcSqlType.SqlXml,
        _ => JdbcSqlType.Other
    };

    /// <summary>
    /// Of the numeric types, only tinyint and bit count as unsigned. Every non-numeric type is
    /// unsigned as well.
    /// </summary>
    public bool IsSigned => SqlDbType is SqlDbType.BigInt or SqlDbType.Int or SqlDbType.SmallInt or SqlDbType.Decimal
        or SqlDbType.Float or SqlDbType.Real or SqlDbType.Money or SqlDbType.SmallMoney;

    /// <summary>
    /// The large and CLR types cannot stand in a WHERE comparison.
    /// </summary>
    public bool IsSearchable => SqlDbType is not (SqlDbType.Text or SqlDbType.NText or SqlDbType.Image or SqlDbType.Xml
        or SqlDbType.Udt or SqlDbType.Json);

    /// <summary>
    /// Builds the type of one result column from its metadata. The registered instance is left
    /// untouched.
    /// </summary>
    public virtual SqlServerType With(DbColumn metadata)
    {
        // A measurable type uses a NumericPrecision from 1 to 254, and otherwise falls back to
        // ColumnSize. A decimal(10,2) column gives 10, while a varchar(50) column without a usable
        // precision gives 50. Types that are not measurable keep their registered precision.
        var precision = IsMeasurable ? metadata.NumericPrecision is > 0 and < 255 ? metadata.NumericPrecision : metadata.ColumnSize : Precision;
        // A scale from 0 to 254 in the metadata wins. Otherwise the registered scale stays, so
        // money keeps 4 and float keeps null. The display size is always the column's ColumnSize.
        var scale = metadata.NumericScale is >= 0 and < 255 ? metadata.NumericScale : Scale;
        return new SqlServerType(Name, SqlDbType, IsEditable, IsMeasurable, scale, precision, metadata.ColumnSize);
    }

    /// <summary>
    /// Replaces only scale and precision and keeps the display size, for sizes that do not come
    /// from a DbColumn.
    /// </summary>
    public virtual SqlServerType With(int? scale, int? precision)
    {
        return new SqlServerType(Name, SqlDbType, IsEditable, IsMeasurable, scale, precision, DisplaySize);
    }

    /// <summary>
    /// Each of these getters builds a whole new instance just to read one size from it.
    /// </summary>
    public int? GetPrecision(DbColumn metadata) => With(metadata).Precision;

    public int? GetScale(DbColumn metadata) => With(metadata).Scale;

    public int? GetDisplaySize(DbColumn metadata) => With(metadata).DisplaySize;

    /// <summary>
    /// Lets a SqlServerType be cast straight to its provider type.
    /// </summary>
    public static explicit operator SqlDbType(SqlServerType type) => type.SqlDbType;
}
