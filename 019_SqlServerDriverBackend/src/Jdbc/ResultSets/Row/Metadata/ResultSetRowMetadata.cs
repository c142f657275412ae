/*
 * Holds the result-set columns a caller may see, built once from the reader's schema through a
 * filter supplied by a subclass. Lookups by name and by index use the visible list, while each
 * column keeps its position among all schema columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using SqlServerDriver.Backend.Jdbc.ResultSets.Row.Columns;
using SqlServerDriver.Backend.Utils;

namespace SqlServerDriver.Backend.Jdbc.ResultSets.Row.Metadata;

internal abstract class ResultSetRowMetadata : IReadOnlyList<SqlServerResultSetColumnMetadata>
{
    private readonly IReadOnlyList<SqlServerResultSetColumnMetadata> _visibleColumns;

    protected ResultSetRowMetadata(IEnumerable<DbColumn> dbColumns,
        Func<DbColumn, bool> shouldAcceptColumnFunc)
    {
        var resultSetColumns = new List<SqlServerResultSetColumnMetadata>();
        // The index counts every schema column, accepted or not; for example, hiding the second of
        // three columns leaves positions 0 and 2 at visible indexes 0 and 1.
        var index = 0;

        foreach (var dbColumn in dbColumns)
        {
            if (shouldAcceptColumnFunc(dbColumn))
            {
                resultSetColumns.Add(new SqlServerResultSetColumnMetadata(index, dbColumn));
            }

            index++;
        }

        _visibleColumns = resultSetColumns;
    }

    /// <summary>
    /// Returns the visible index of the first column whose name or label equals name exactly, or -1
    /// when none matches.
    /// </summary>
    public int GetColumnIndex(string name)
    {
        for (var i = 0; i < _visibleColumns.Count; i++)
        {
            var metadata = _visibleColumns.ElementAt(i);

            if (metadata.ColumnName == name || metadata.ColumnLabel == name)
            {
                return i;
            }
        }

        return -1;
    }

    public string GetEscapedTableName()
    {
        var result = new StringBuilder();

        // The first visible column alone supplies catalog, schema and table, and ElementAt throws
        // when no column is visible.
        var first = _visibleColumns.ElementAt(0);

        // Empty parts are skipped; for example an empty catalog gives the escaped schema and table
        // joined by a dot.
        if (!string.IsNullOrEmpty(first.DatabaseName))
        {
            result.Append(first.DatabaseName.EscapeSqlId()).Append('.');
        }

        if (!string.IsNullOrEmpty(first.OwnerName))
        {
            result.Append(first.OwnerName.EscapeSqlId()).Append('.');
        }

        if (!string.IsNullOrEmpty(first.TableName))
        {
            result.Append(first.TableName.EscapeSqlId());
        }

        return result.ToString();
    }

    public IEnumerator<SqlServerResultSetColumnMetadata> GetEnumerator()
    {
        return _visibleColumns.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count => _visibleColumns.Count;

    public SqlServerResultSetColumnMetadata this[int index] => _visibleColumns[index];
}
