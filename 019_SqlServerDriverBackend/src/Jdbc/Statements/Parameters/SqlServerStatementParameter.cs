/*
 * Holds the pending value, its JDBC type and the out mark of one placeholder. ToSqlParameter turns
 * these into a SqlParameter at each execution. The last SqlParameter is kept so that the out value
 * can be read after the run. The metadata properties are derived only from the type that was set,
 * so precision, scale and nullability stay unknown.
 */
using System.Data;
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Enums;
using SqlServerDriver.Backend.Exceptions;

namespace SqlServerDriver.Backend.Jdbc.Statements.Parameters;

/// <summary>
/// A placeholder of a statement: its pending value and whether it is an out parameter. It describes
/// itself as far as the values given to it tell.
/// </summary>
internal class SqlServerStatementParameter(int index) : IJdbcStatementParameter, IJdbcStatementParameterMetadata
{
    private object? _value;
    private int? _outType;
    private SqlParameter? _lastParameter;

    public int Index { get; } = index;

    public string? Name => "@P" + (Index + 1);

    /// <summary>
    /// Stays Other until a value or an out type is set.
    /// </summary>
    public int SqlType { get; private set; } = (int)JdbcSqlType.Other;

    /// <summary>
    /// The lowercased name of the provider type: Integer gives "int". Unmapped types give null.
    /// </summary>
    public string? TypeName => ToSqlDbType(SqlType)?.ToString().ToLowerInvariant();

    /// <summary>
    /// Out with no value is Out, out with a value is InOut, and anything else is In.
    /// </summary>
    public JdbcParameterDirection Direction => _outType is null ? JdbcParameterDirection.In
        : _value is null ? JdbcParameterDirection.Out : JdbcParameterDirection.InOut;

    public int Precision => 0;

    public int Scale => 0;

    public JdbcNullability IsNullable => JdbcNullability.Unknown;

    public bool IsSigned => SqlType is (int)JdbcSqlType.BigInt or (int)JdbcSqlType.Integer or (int)JdbcSqlType.SmallInt
        or (int)JdbcSqlType.Decimal or (int)JdbcSqlType.Numeric or (int)JdbcSqlType.Double or (int)JdbcSqlType.Real;

    public bool IsOut => _outType is not null;

    /// <summary>
    /// The value of an out parameter after the execution that used it.
    /// </summary>
    public object? OutValue => _lastParameter?.Value;

    public void SetValue(object value, int sqlType)
    {
        _value = value;
        SqlType = sqlType;
    }

    public void ClearPendingValue() => _value = null;

    public void MarkAsOut(int sqlType)
    {
        _outType = sqlType;
        // A value already set keeps its own type; otherwise the out type describes the parameter.
        if (_value is null) SqlType = sqlType;
    }

    public SqlParameter ToSqlParameter()
    {
        if (_value is null && _outType is null)
        {
            // A parameter with neither a value nor an out mark cannot be sent; the error carries
            // its 1-based number.
            throw new ParameterIsNotSetException(Index + 1);
        }

        var parameter = new SqlParameter(Name, _value ?? DBNull.Value)
        {
            Direction = _outType is null ? ParameterDirection.Input
                : _value is null ? ParameterDirection.Output : ParameterDirection.InputOutput
        };

        // For an out parameter the out type decides the provider type, even when an input value
        // has another type.
        if (ToSqlDbType(_outType ?? SqlType) is { } sqlDbType)
        {
            parameter.SqlDbType = sqlDbType;
        }

        if (_outType is not null)
        {
            // A size of -1 lets variable-length out values come back with no fixed length.
            parameter.Size = -1;
        }

        // Kept so that OutValue can read what the server wrote into it.
        _lastParameter = parameter;
        return parameter;
    }

    /// <summary>
    /// The provider's type for a JDBC type; for the others the provider takes the value's own type.
    /// </summary>
    private static SqlDbType? ToSqlDbType(int sqlType) => (JdbcSqlType)sqlType switch
    {
        JdbcSqlType.Bit => SqlDbType.Bit,
        JdbcSqlType.TinyInt => SqlDbType.TinyInt,
        JdbcSqlType.SmallInt => SqlDbType.SmallInt,
        JdbcSqlType.Integer => SqlDbType.Int,
        JdbcSqlType.BigInt => SqlDbType.BigInt,
        JdbcSqlType.Decimal or JdbcSqlType.Numeric => SqlDbType.Decimal,
        JdbcSqlType.Double => SqlDbType.Float,
        JdbcSqlType.Real => SqlDbType.Real,
        JdbcSqlType.Char or JdbcSqlType.VarChar or JdbcSqlType.LongVarChar => SqlDbType.VarChar,
        JdbcSqlType.NChar or JdbcSqlType.NVarChar or JdbcSqlType.LongNVarChar => SqlDbType.NVarChar,
        JdbcSqlType.Date => SqlDbType.Date,
        JdbcSqlType.Time => SqlDbType.Time,
        JdbcSqlType.Timestamp => SqlDbType.DateTime2,
        JdbcSqlType.TimestampWithTimezone => SqlDbType.DateTimeOffset,
        JdbcSqlType.SqlXml => SqlDbType.Xml,
        _ => null
    };
}
