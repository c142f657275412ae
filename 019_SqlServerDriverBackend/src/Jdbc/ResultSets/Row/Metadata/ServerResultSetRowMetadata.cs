/*
 * Row metadata that hides any column named exactly ROWSTAT and keeps every other schema column
 * visible.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace SqlServerDriver.Backend.Jdbc.ResultSets.Row.Metadata;

internal class ServerResultSetRowMetadata : ResultSetRowMetadata
{
    public ServerResultSetRowMetadata(IEnumerable<DbColumn> dbColumns) : base(
        dbColumns, ShouldAcceptColumn)
    {
    }

    private static bool ShouldAcceptColumn(DbColumn dbColumn)
    {
        return dbColumn.ColumnName != "ROWSTAT";
    }
}
