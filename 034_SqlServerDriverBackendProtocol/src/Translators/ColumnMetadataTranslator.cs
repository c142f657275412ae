/*
 * Converts column metadata from the driver interface into the wire record field by field. It
 * handles either a single column or a sequence, and a sequence becomes an array in the same order.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Translators;

internal static class ColumnMetadataTranslator
{
    public static RdResultSetColumnMetadata[] ToRdMetadata(
        this IEnumerable<IJdbcResultSetColumnMetadata> columnsMetadata
    ) => columnsMetadata.Select(x => x.ToRdMetadata()).ToArray();

    public static RdResultSetColumnMetadata ToRdMetadata(
        this IJdbcResultSetColumnMetadata columnMetadata
    )
    {
        var databaseName = columnMetadata.DatabaseName;
        var ownerName = columnMetadata.OwnerName;
        var tableName = columnMetadata.TableName;
        var columnName = columnMetadata.ColumnName;
        var columnLabel = columnMetadata.ColumnLabel;
        // The arguments are positional and several are strings or flags of the same type.
        // Reordering them still compiles but silently swaps values; for example, the label comes
        // before the column name here.
        return new(databaseName, ownerName, tableName, columnMetadata.DisplaySize, columnLabel, columnName, columnMetadata.SqlType, columnMetadata.TypeName, columnMetadata.Precision, columnMetadata.Scale, columnMetadata.IsAutoIncrement, columnMetadata.IsCaseSensitive, columnMetadata.IsCurrency, columnMetadata.IsUpdatable, columnMetadata.IsDefinitelyUpdatable, columnMetadata.IsNullable, columnMetadata.IsReadonly, columnMetadata.IsSearchable, columnMetadata.IsSigned);
    }
}
