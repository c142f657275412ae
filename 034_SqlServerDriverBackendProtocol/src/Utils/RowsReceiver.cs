/*
 * Buffers rows into fixed-size chunks and forwards each full chunk to the fetch window. Done
 * forwards any remainder and then marks the window finished.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Utils;

internal class RowsReceiver : IRowsReceiver
{
    private readonly RdFetchWindow _rdFetchWindow;
    private readonly RdGetResultSetRow[] _chunk;
    private readonly int _chunkSize;
    /// <summary>
    /// Index of the last filled slot; -1 means the chunk holds no rows.
    /// </summary>
    private int _positionInChunk = -1;

    public RowsReceiver(RdFetchWindow rdFetchWindow, int fetchSize)
    {
        _rdFetchWindow = rdFetchWindow;
        // The chunk size is a fifth of fetchSize but at least 10. For example, fetchSize 100 gives
        // 20, and fetchSize 30 gives 6, which is raised to 10.
        _chunkSize = Math.Max(fetchSize / 5, 10);
        _chunk = new RdGetResultSetRow[_chunkSize];
    }

    public void Add(RdGetResultSetRow row)
    {
        _chunk[++_positionInChunk] = row;

        if (!IsChunkFilled())
        {
            return;
        }

        // The same array is reused, so later Add calls overwrite the rows passed here.
        _rdFetchWindow.RowReceived(_chunk);

        _positionInChunk = -1;
    }

    public void Done()
    {
        if (IsChunkFilled())
        {
            _rdFetchWindow.RowReceived(_chunk);
        }
        else if (_positionInChunk >= 0)
        {
            // A partial chunk is trimmed to its filled length; with position 3, four rows are
            // sent. With no rows, nothing is sent, but Finished is still set.
            var chunk = _chunk.Take(_positionInChunk + 1).ToArray();
            _rdFetchWindow.RowReceived(chunk);
        }

        _rdFetchWindow.Finished.SetValue(true);
    }

    private bool IsChunkFilled() => _positionInChunk == _chunkSize - 1;
}
