/*
 * Captures one result-set column's description from a DbColumn schema entry in the shape the JDBC
 * layer asks for. A SqlServerType resolved from the type name answers precision, scale, display
 * size and the type-based flags, while the other fields are copied from the schema with missing
 * flags read as false. Value filters can be attached afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using SqlServerDriver.Backend.Jdbc.ResultSets.Row.Columns.Filters;
using SqlServerDriver.Backend.Sql.Types;
using SqlServerDriver.Backend.Utils;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.ResultSets.Row.Columns;

internal class SqlServerResultSetColumnMetadata : IJdbcResultSetColumnMetadata
{
    private readonly SqlServerType _sqlServerType;
    private readonly List<IColumnValueFilter> _filters = new List<IColumnValueFilter>();

    public SqlServerResultSetColumnMetadata(int positionInRow, DbColumn metadata)
    {
        // This is the column's index among all schema columns, hidden ones included, not its index
        // in the visible list.
        PositionInRow = positionInRow;
        TypeName = GetTypeName(metadata);
        _sqlServerType = SqlServerTypes.Of(TypeName);

        Precision = _sqlServerType.GetPrecision(metadata);
        Scale = _sqlServerType.GetScale(metadata);
        // A type that reports no display size gets 0.
        DisplaySize = _sqlServerType.GetDisplaySize(metadata) ?? 0;
        DatabaseName = metadata.BaseCatalogName;
        OwnerName = metadata.BaseSchemaName;
        TableName = metadata.BaseTableName;
        ColumnName = metadata.ColumnName;
        // The label starts as the column name and can be changed later; GetColumnIndex matches
        // either one.
        ColumnLabel = ColumnName;
        IsNullable = metadata.AllowDBNull ?? false;
        IsReadonly = metadata.IsReadOnly ?? false;
        IsAutoIncrement = metadata.IsAutoIncrement ?? false;
        // Case sensitivity is reported as false for every column.
        IsCaseSensitive = false;
        // Both updatable flags are the inverse of IsReadOnly, so a column whose read-only state is
        // unknown counts as updatable.
        IsUpdatable = !(metadata.IsReadOnly ?? false);
        IsDefinitelyUpdatable = !(metadata.IsReadOnly ?? false);
    }

    public int PositionInRow { get; }

    public void AddFilter(IColumnValueFilter filter)
    {
        _filters.Add(filter);
    }

    public string DatabaseName { get; }

    public string OwnerName { get; }

    public string TableName { get; }

    public string ColumnName { get; }

    public string ColumnLabel { get; set; }

    public int? Precision { get; }

    public int? Scale { get; }

    public int DisplaySize { get; }

    public bool IsNullable { get; }

    public bool IsReadonly { get; }

    public bool IsAutoIncrement { get; }

    /// <summary>
    /// Only Money and SmallMoney count as currency.
    /// </summary>
    public bool IsCurrency => (SqlDbType) _sqlServerType == SqlDbType.Money ||
                              (SqlDbType) _sqlServerType == SqlDbType.SmallMoney;

    public bool IsCaseSensitive { get; }

    public int SqlType => (int) _sqlServerType.DbType;

    public string TypeName { get; }

    public bool IsUpdatable { get; }

    public bool IsDefinitelyUpdatable { get; }

    public bool IsSearchable => _sqlServerType.IsSearchable;

    public bool IsSigned => _sqlServerType.IsSigned;

    /// <summary>
    /// Filters are exposed in the order AddFilter received them.
    /// </summary>
    public IReadOnlyCollection<IColumnValueFilter> Filters => _filters;

    private static string GetTypeName(DbColumn metadata)
    {
        var dataTypeName = metadata.DataTypeName;

        if (metadata.GetSqlDbType() != SqlDbType.Udt)
        {
            return dataTypeName;
        }

        // The second dot is located and only the text after it is kept, e.g. 'db.schema.Point'
        // gives 'Point'. With fewer than two dots the search gives -1, so the whole name is kept.
        var separatorIndex = metadata.DataTypeName.IndexOf('.', dataTypeName.IndexOf('.') + 1);

        return dataTypeName[(separatorIndex + 1)..];
    }
}
