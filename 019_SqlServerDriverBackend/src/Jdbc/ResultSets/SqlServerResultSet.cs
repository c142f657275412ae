/*
 * Keeps the rows of one server result in memory as they are read, so that a scrollable cursor can
 * move back without asking the server again. Every move goes through MoveTo, which calls ReadUpTo
 * to pull rows from the DrainableSqlDataReader only until the target row exists, then hands that
 * row and the next ones to the receiver. _rows, _allRead and _position are shared by all moves and
 * by the row edits. Insert, update and delete build parameterized SQL against the table named by
 * the metadata and run it through the connection. Update and delete find their row by the values
 * it was read with, and then change the cached copy to match.
 */
using System.Threading;
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Jdbc.ResultSets.Row.Columns;
using SqlServerDriver.Backend.Jdbc.ResultSets.Row.Metadata;
using SqlServerDriver.Backend.Sql.SqlReader;
using SqlServerDriver.Backend.Utils;

namespace SqlServerDriver.Backend.Jdbc.ResultSets;

/// <summary>
/// The rows of one result, read from the server as the cursor moves and kept, so that a scrollable
/// result can move back. A move puts the cursor on its target row and sends that row and the ones
/// after it in the fetch direction, up to the fetch size; the cursor stays on the last row sent.
/// Rows are numbered from 1; 0 is before the first and count + 1 after the last.
/// </summary>
internal class SqlServerResultSet : IJdbcResultSet
{
    /// <summary>
    /// The rows come from a direct select, read as the cursor moves; no server cursor is declared.
    /// </summary>
    private const int DirectForwardOnlyCursor = 2003;
    /// <summary>
    /// Used by MoveTo whenever FetchSize is zero or negative.
    /// </summary>
    private const int DefaultFetchSize = 100;

    private readonly SqlServerConnection _connection;
    private readonly DrainableSqlDataReader _reader;
    private readonly ResultSetRowMetadata _metadata;
    private readonly int _maxRows;
    private readonly int _maxFieldSize;
    /// <summary>
    /// Cached rows; row number n is at index n - 1, and each array follows the column order of
    /// _metadata.
    /// </summary>
    private readonly List<object?[]> _rows = new();
    /// <summary>
    /// Set once the reader has no more rows or the row limit is reached; after that the row count
    /// is final.
    /// </summary>
    private bool _allRead;
    /// <summary>
    /// The current row, from 0 (before the first) to _rows.Count + 1 (after the last).
    /// </summary>
    private int _position;

    public SqlServerResultSet(SqlServerConnection connection, DrainableSqlDataReader reader, JdbcResultSetType type,
        JdbcResultSetConcurrency concurrency, JdbcResultSetHoldability holdability, int fetchSize, FetchDirection fetchDirection,
        int maxRows, int maxFieldSize)
    {
        _connection = connection;
        _reader = reader;
        // The column schema is read once, here; every later row is laid out by it.
        _metadata = new ServerResultSetRowMetadata(reader.GetColumnSchema());
        Type = type;
        Concurrency = concurrency;
        Holdability = holdability;
        FetchSize = fetchSize;
        FetchDirection = fetchDirection;
        _maxRows = maxRows;
        _maxFieldSize = maxFieldSize;
    }

    public int FetchSize { get; set; }
    public FetchDirection FetchDirection { get; set; }
    public JdbcResultSetType Type { get; }
    public int UnderlyingCursorType => DirectForwardOnlyCursor;
    public JdbcResultSetConcurrency Concurrency { get; }
    public JdbcResultSetHoldability Holdability { get; }
    public int ColumnsCount => _metadata.Count;
    /// <summary>
    /// The count is unknown until every row has been read, so -1 is reported until then.
    /// </summary>
    public int RowsCount => _allRead ? _rows.Count : -1;
    public IEnumerable<IJdbcResultSetColumnMetadata> ColumnsMetadata => _metadata;

    /// <summary>
    /// The columns of the result, to which the metadata lookups add their value filters.
    /// </summary>
    public IReadOnlyList<SqlServerResultSetColumnMetadata> Columns => _metadata;

    /// <summary>
    /// Next is allowed on a forward-only result and always sends rows forward, whatever
    /// FetchDirection says.
    /// </summary>
    public void Next(IRowsReceiver receiver, CancellationToken token) => MoveTo(_position + 1, false, receiver, token);

    public void Previous(IRowsReceiver receiver, CancellationToken token)
    {
        CheckScrollable();
        // Sends rows backwards from the row before the cursor, each row after the first sent
        // having a lower number.
        MoveTo(_position - 1, true, receiver, token);
    }

    public void First(IRowsReceiver receiver, CancellationToken token)
    {
        CheckScrollable();
        MoveTo(1, FetchDirection == FetchDirection.Reverse, receiver, token);
    }

    public void Last(IRowsReceiver receiver, CancellationToken token)
    {
        CheckScrollable();
        // The number of the last row is only known once every row is read.
        ReadAll(token);
        MoveTo(_rows.Count, FetchDirection == FetchDirection.Reverse, receiver, token);
    }

    public void Relative(IRowsReceiver receiver, int rows, CancellationToken token)
    {
        // Moving forward or staying put is allowed on a forward-only result; only a backward move
        // needs scrolling.
        if (rows < 0) CheckScrollable();
        MoveTo(_position + rows, FetchDirection == FetchDirection.Reverse, receiver, token);
    }

    public void Absolute(IRowsReceiver receiver, int position, CancellationToken token)
    {
        CheckScrollable();
        // A negative position counts from the end, so the whole result must be read first.
        if (position < 0) ReadAll(token);
        // With 10 rows, -1 maps to 10 and -10 to 1; -11 maps to 0, so nothing is sent and the
        // cursor ends before the first row.
        MoveTo(position < 0 ? _rows.Count + 1 + position : position, FetchDirection == FetchDirection.Reverse, receiver, token);
    }

    public void Refresh(IRowsReceiver receiver, CancellationToken token)
    {
        // Resends the cached row as it is now, including edits made by UpdateRow; nothing is read
        // from the server.
        if (_position >= 1 && _position <= _rows.Count)
        {
            receiver.Add(ToRow(_position));
        }
    }

    public void BeforeFirst()
    {
        CheckScrollable();
        _position = 0;
    }

    public void AfterLast()
    {
        // Reads everything so that the position after the last row is known; unlike BeforeFirst
        // this is allowed on a forward-only result.
        ReadAll(CancellationToken.None);
        _position = _rows.Count + 1;
    }

    public void InsertRow(RdInsertRowRequest request)
    {
        CheckUpdatable();
        var columns = new List<string>();
        var parameters = new List<SqlParameter>();

        // Values past the last column are ignored, and a null entry leaves that column out of the
        // insert.
        for (var i = 0; i < request.Values.Length && i < _metadata.Count; i++)
        {
            if (request.Values[i] is not { } value) continue;
            columns.Add(_metadata[i].ColumnName.EscapeSqlId());
            // Names follow the count of parameters added so far, so skipped columns leave no gaps:
            // values for columns 0 and 2 become @P1 and @P2.
            parameters.Add(new SqlParameter("@P" + (parameters.Count + 1), value.ToValue()));
        }

        // With no column set, the row is inserted with the table's defaults.
        var sql = columns.Count == 0
            ? $"INSERT INTO {_metadata.GetEscapedTableName()} DEFAULT VALUES"
            : $"INSERT INTO {_metadata.GetEscapedTableName()} ({string.Join(", ", columns)}) VALUES ({string.Join(", ", parameters.Select(p => p.ParameterName))})";
        // The new row is not added to the cached rows, so the cursor does not see it.
        _connection.ExecuteNonQuery(sql, parameters);
    }

    /// <summary>
    /// The row is found by the values it was read with, in every column that can be compared.
    /// </summary>
    public void UpdateRow(RdUpdateRowRequest request)
    {
        CheckUpdatable();
        var row = GetRow(request.Position);
        var assignments = new List<string>();
        var parameters = new List<SqlParameter>();

        for (var i = 0; i < request.Values.Length && i < _metadata.Count; i++)
        {
            if (request.Values[i] is not { } value) continue;
            var name = "@P" + (parameters.Count + 1);
            assignments.Add(_metadata[i].ColumnName.EscapeSqlId() + " = " + name);
            parameters.Add(new SqlParameter(name, value.ToValue()));
        }

        // With no column set, nothing is sent and the cached row stays as it was.
        if (assignments.Count == 0) return;

        // WhereRowIs numbers its parameters after the SET ones; with two assignments, @P1 and @P2,
        // the first condition uses @P3.
        var where = WhereRowIs(row, parameters);
        // TOP (1) changes at most one row even when several rows hold the same values.
        _connection.ExecuteNonQuery($"UPDATE TOP (1) {_metadata.GetEscapedTableName()} SET {string.Join(", ", assignments)} WHERE {where}", parameters);

        // The cached row is changed only after the statement ran without throwing, so it matches
        // what was written.
        for (var i = 0; i < request.Values.Length && i < row.Length; i++)
        {
            if (request.Values[i] is { } value) row[i] = value.Value;
        }
    }

    public void DeleteRow(RdDeleteRowRequest request)
    {
        CheckUpdatable();
        var row = GetRow(request.Position);
        var parameters = new List<SqlParameter>();
        var where = WhereRowIs(row, parameters);
        _connection.ExecuteNonQuery($"DELETE TOP (1) FROM {_metadata.GetEscapedTableName()} WHERE {where}", parameters);
        // Later rows move down one number, so a cursor past the deleted row moves down too and
        // stays on the same row.
        _rows.RemoveAt(request.Position - 1);
        if (_position > request.Position) _position--;
    }

    public void Close() => _reader.CloseSilently();

    private void MoveTo(int target, bool reverse, IRowsReceiver receiver, CancellationToken token)
    {
        // The number of rows one move may send.
        var count = FetchSize > 0 ? FetchSize : DefaultFetchSize;
        var step = reverse ? -1 : 1;
        var position = target;
        var sentAny = false;

        // Stops after count rows, when a backward move passes row 1, or when no row exists at
        // position. With fetch size 3 and 6 rows, a forward move to 5 sends rows 5 and 6 and
        // leaves the cursor on 6.
        for (var sent = 0; sent < count && position >= 1 && ReadUpTo(position, token); sent++, position += step)
        {
            receiver.Add(ToRow(position));
            _position = position;
            sentAny = true;
        }

        if (!sentAny)
        {
            // Nothing was sent: the cursor stays beyond the rows on the side it moved to.
            _position = target < 1 ? 0 : _rows.Count + 1;
        }
    }

    private bool ReadUpTo(int position, CancellationToken token)
    {
        // Reads only as far as the requested row, so a forward pass never holds more rows than it
        // has reached.
        while (_rows.Count < position && !_allRead)
        {
            token.ThrowIfCancellationRequested();
            // Hitting the row limit ends the result even if the reader has more rows; those rows
            // are never read.
            if ((_maxRows > 0 && _rows.Count >= _maxRows) || !_reader.Read())
            {
                _allRead = true;
                break;
            }

            _rows.Add(ReadRow());
        }

        // True when the requested row exists, whether it was cached before or was just read.
        return position <= _rows.Count;
    }

    /// <summary>
    /// int.MaxValue is never reached, so the loop runs until the result ends.
    /// </summary>
    private void ReadAll(CancellationToken token) => ReadUpTo(int.MaxValue, token);

    private object?[] ReadRow()
    {
        var row = new object?[_metadata.Count];
        for (var i = 0; i < row.Length; i++)
        {
            var column = _metadata[i];
            // PositionInRow is the reader's column number for this column, which need not equal i.
            var value = _reader.GetValue(column.PositionInRow);
            // Each filter gets the output of the one before it, in the order the column holds
            // them.
            foreach (var filter in column.Filters)
            {
                value = filter.Convert(value);
            }

            // The limit is applied after the filters, so it cuts the converted value.
            row[i] = Truncate(value);
        }

        return row;
    }

    private object? Truncate(object value)
    {
        // A limit of zero or less means no limit. Only strings and byte arrays are cut: with a
        // limit of 4, "abcdef" becomes "abcd".
        if (_maxFieldSize <= 0) return value;
        return value switch
        {
            string text when text.Length > _maxFieldSize => text[.._maxFieldSize],
            byte[] bytes when bytes.Length > _maxFieldSize => bytes[.._maxFieldSize],
            _ => value
        };
    }

    private RdGetResultSetRow ToRow(int position)
    {
        return new RdGetResultSetRow(position, _rows[position - 1].Select(value => value.ToRdValue()).ToArray());
    }

    private object?[] GetRow(int position)
    {
        // The row may lie ahead of the cursor, so it is read if needed; a position before 1 or
        // past the end throws.
        if (position < 1 || !ReadUpTo(position, CancellationToken.None))
        {
            throw new Exceptions.NoCurrentRowException();
        }

        return _rows[position - 1];
    }

    private string WhereRowIs(object?[] row, List<SqlParameter> parameters)
    {
        var conditions = new List<string>();
        for (var i = 0; i < row.Length; i++)
        {
            // Columns that cannot be compared are left out of the match.
            if (!_metadata[i].IsSearchable) continue;
            var column = _metadata[i].ColumnName.EscapeSqlId();
            // A database null is matched with IS NULL, since comparing with = does not match null
            // values.
            if (row[i] is null or DBNull)
            {
                conditions.Add(column + " IS NULL");
                continue;
            }

            var name = "@P" + (parameters.Count + 1);
            conditions.Add(column + " = " + name);
            parameters.Add(new SqlParameter(name, row[i]));
        }

        // When no column can be compared, the condition matches every row of the table.
        return conditions.Count == 0 ? "1 = 1" : string.Join(" AND ", conditions);
    }

    private void CheckScrollable()
    {
        if (Type == JdbcResultSetType.ForwardOnly)
        {
            throw new InvalidOperationException("The result set is forward only");
        }
    }

    private void CheckUpdatable()
    {
        if (Concurrency != JdbcResultSetConcurrency.Updatable)
        {
            throw new InvalidOperationException("The result set is read only");
        }
    }
}
