/*
 * Wraps the live SqlDataReader of a command. It subscribes to StatementCompleted before
 * ExecuteReader, so the record count of every statement is queued as the provider reports it.
 * NextResult skips results that have no columns and turns the counts gathered since the last call
 * into update-count tokens. These are followed by a result-set token, or by an error token if the
 * provider throws. Drain reads everything that is left, including a row the caller already stands
 * on, into CachedResultSet objects and then closes the reader, so that the owner can replay the
 * results in memory.
 */
using System.Data.Common;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Sql.SqlReader.Models;

namespace SqlServerDriver.Backend.Sql.SqlReader.States
{
    /// <summary>
    /// Reads the live results of the command. The counts of the statements that give no rows arrive
    /// as the provider completes them, and are handed out as tokens before the result that follows.
    /// </summary>
    internal class NotDrainedState : ReaderState
    {
        private readonly SqlCommand _command;
        private readonly DrainableSqlDataReader _owner;
        private readonly Queue<int> _completedCounts = new();
        private readonly SqlDataReader _reader;
        /// <summary>
        /// Drain keeps moving through results until this field is Done or Faulted.
        /// </summary>
        private State _state;
        private bool _started;
        /// <summary>
        /// _isOnResultSet means the reader stands on a result that has columns. _isOnRow means the
        /// last Read returned a row whose values can still be read.
        /// </summary>
        private bool _isOnResultSet;
        private bool _isOnRow;

        public NotDrainedState(SqlCommand command, DrainableSqlDataReader owner)
        {
            _command = command;
            _owner = owner;
            // The handler is attached before ExecuteReader, so counts reported while the first
            // result is being opened are not missed.
            _command.StatementCompleted += OnStatementCompleted;
            _reader = command.ExecuteReader();
            _state = State.Executed;
        }

        public override bool HasRows => _isOnResultSet && _reader.HasRows;

        public override bool IsClosed => _reader.IsClosed;

        public override Queue<CachedResultSet> Drain()
        {
            var result = new Queue<CachedResultSet>();

            if (_isOnResultSet)
            {
                // A row the caller already reached is copied before ReadRest moves past it. It is
                // kept as the set's current row, not among its queued rows.
                var currentRow = _isOnRow ? ReadRow() : null;
                result.Enqueue(ReadRest(Array.Empty<StatementToken>(), currentRow));
            }

            // Each remaining result becomes one set. A result without columns, or one that ended
            // in an error, is kept as tokens with empty rows and schema. A Faulted state ends the
            // loop after its error set is queued.
            while (_state is not (State.Done or State.Faulted))
            {
                var tokens = NextResult();
                result.Enqueue(_isOnResultSet
                    ? ReadRest(tokens, null)
                    : new CachedResultSet(new Queue<CachedRow>(), Array.Empty<DbColumn>(), tokens));
            }

            // Closing detaches the handler and closes the reader, so the live state is finished
            // once its results are cached.
            Close();
            return result;
        }

        public override IReadOnlyList<DbColumn> GetColumnSchema() => _reader.GetColumnSchema();

        public override object GetSqlValue(int index) => _reader.GetSqlValue(index);

        public override object GetSqlBinary(int index) => _reader.GetSqlBinary(index);

        /// <summary>
        /// The first call stays on the result the command opened with; a later one moves on. The
        /// count of a result set's own statement is not a token: its rows are the result.
        /// </summary>
        public override IReadOnlyList<StatementToken> NextResult()
        {
            var tokens = new List<StatementToken>();
            // When the reader stood on a result set, the first queued count is that result's own
            // statement, and TakeCounts drops it. For example, a queue of 5, 2 and 1 gives the
            // tokens UpdateCount(2) and UpdateCount(1).
            var ownCount = _isOnResultSet ? 1 : 0;
            bool moved;

            try
            {
                moved = _started ? _reader.NextResult() : true;
                _started = true;

                // Results with no columns are passed over. Their counts arrive through
                // StatementCompleted instead.
                while (moved && _reader.FieldCount == 0)
                {
                    moved = _reader.NextResult();
                }
            }
            catch (Exception e)
            {
                // Counts gathered before the failure still go out ahead of the error token.
                // Faulted stops any later Drain loop.
                TakeCounts(tokens, ownCount);
                tokens.Add(StatementToken.Error(e));
                _isOnResultSet = _isOnRow = false;
                _state = State.Faulted;
                return tokens;
            }

            TakeCounts(tokens, ownCount);
            // The result-set token is added after the counts, so the caller sees the counts of
            // earlier statements first.
            _isOnResultSet = moved;
            _isOnRow = false;

            if (moved)
            {
                tokens.Add(StatementToken.ResultSet());
                // Records whether the new result has any rows at all.
                _state = _reader.HasRows ? State.HasRows : State.NoMoreRows;
            }
            else
            {
                _state = State.Done;
            }

            return tokens;
        }

        public override bool Read()
        {
            // After the last result or after an error, this returns false without calling the
            // reader.
            _isOnRow = _isOnResultSet && _reader.Read();
            _state = _isOnRow ? State.Reading : State.NoMoreRows;
            return _isOnRow;
        }

        public override void Close()
        {
            // Detaching stops further counts from being queued into this state.
            _command.StatementCompleted -= OnStatementCompleted;
            _reader.Close();
            _state = State.Done;
        }

        private void OnStatementCompleted(object sender, System.Data.StatementCompletedEventArgs e)
        {
            // Counts are queued in completion order and consumed by TakeCounts.
            _completedCounts.Enqueue(e.RecordCount);
        }

        private void TakeCounts(List<StatementToken> tokens, int skip)
        {
            while (_completedCounts.TryDequeue(out var count))
            {
                // skip counts down from its starting value. With skip 1, the first count is
                // dropped and every later one becomes a token. With 0, all counts become tokens.
                if (skip-- > 0) continue;
                tokens.Add(StatementToken.UpdateCount(count));
            }
        }

        private CachedResultSet ReadRest(IReadOnlyList<StatementToken> tokens, CachedRow? currentRow)
        {
            // The schema is taken while the reader still stands on this result, before Read moves
            // through it.
            var schema = GetColumnSchema();
            var rows = new Queue<CachedRow>();

            while (Read())
            {
                rows.Enqueue(ReadRow());
            }

            return new CachedResultSet(rows, schema, tokens, currentRow);
        }

        private CachedRow ReadRow()
        {
            var values = new object[_reader.FieldCount];
            for (var i = 0; i < values.Length; i++)
            {
                // Each value is read through the owner, so a cached row holds what the owner's
                // GetSqlValue returns for the live row.
                values[i] = _owner.GetSqlValue(i);
            }

            return new CachedRow(values);
        }
    }
}
