/*
 * Replays results that were read ahead into memory. NextResult dequeues one CachedResultSet at a
 * time and hands back the statement tokens stored with it. Read dequeues that set's rows one by
 * one. A set with no columns stands only for its tokens.
 */
using System.Data.Common;
using SqlServerDriver.Backend.Exceptions;
using SqlServerDriver.Backend.Sql.SqlReader.Models;

namespace SqlServerDriver.Backend.Sql.SqlReader.States
{
    /// <summary>
    /// Reads the results that draining kept in memory, in the order the server sent them.
    /// </summary>
    internal class DrainedState : ReaderState
    {
        private readonly Queue<CachedResultSet> _resultSets;
        private CachedResultSet? _current;
        private CachedRow? _row;

        public DrainedState(Queue<CachedResultSet> resultSets)
        {
            _resultSets = resultSets;
            // The first set is the one the reader stood on, unless draining began between results.
            if (_resultSets.TryPeek(out var first) && first.StatementTokens.Count == 0)
            {
                // A first set without tokens was built from where the live reader stood. It
                // becomes current at once, and its saved row, if any, is readable without a call
                // to Read.
                _current = _resultSets.Dequeue();
                _row = _current.CurrentRow;
            }
        }

        /// <summary>
        /// True while a row is current or rows are still queued. False when no set is current.
        /// </summary>
        public override bool HasRows => _row != null || _current?.Rows.Count > 0;

        public override bool IsClosed => false;

        /// <summary>
        /// Returns the same queue, not a copy, so draining again hands on only what NextResult has
        /// not yet taken.
        /// </summary>
        public override Queue<CachedResultSet> Drain() => _resultSets;

        public override IReadOnlyList<DbColumn> GetColumnSchema() => _current?.ColumnsSchema ?? Array.Empty<DbColumn>();

        public override object GetSqlValue(int index) => (_row ?? throw new NoCurrentRowException()).SqlValues[index];

        public override object GetSqlBinary(int index) => GetSqlValue(index);

        public override IReadOnlyList<StatementToken> NextResult()
        {
            _row = null;
            if (!_resultSets.TryDequeue(out var next))
            {
                _current = null;
                return Array.Empty<StatementToken>();
            }

            // A set without columns holds only counts or an error. Leaving _current null makes
            // Read return false and the schema empty.
            _current = next.ColumnsSchema.Count > 0 ? next : null;
            return next.StatementTokens;
        }

        public override bool Read()
        {
            _row = null;
            // Rows are dequeued, so each row is given once. After the last row, _row is null and
            // reading a value throws NoCurrentRowException.
            return _current != null && _current.Rows.TryDequeue(out _row);
        }

        public override void Close()
        {
            _resultSets.Clear();
            _current = null;
            _row = null;
        }
    }
}
