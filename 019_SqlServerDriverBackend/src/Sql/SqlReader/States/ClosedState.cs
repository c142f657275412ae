/*
 * The final state of a reader. Status queries answer as an empty, closed reader, and moving
 * through results quietly finds nothing. Reading a schema or a value throws
 * InvalidOperationException.
 */
using System.Data.Common;
using SqlServerDriver.Backend.Sql.SqlReader.Models;

namespace SqlServerDriver.Backend.Sql.SqlReader.States
{
    /// <summary>
    /// A closed reader: nothing can be read any more, and closing again does nothing.
    /// </summary>
    internal class ClosedState : ReaderState
    {
        public override bool HasRows => false;

        public override bool IsClosed => true;

        /// <summary>
        /// Draining gives a fresh empty queue, so nothing is cached from a closed reader.
        /// </summary>
        public override Queue<CachedResultSet> Drain() => new();

        public override IReadOnlyList<DbColumn> GetColumnSchema() => throw Closed();

        public override object GetSqlValue(int index) => throw Closed();

        public override object GetSqlBinary(int index) => throw Closed();

        /// <summary>
        /// An empty token list tells the caller that no further result follows.
        /// </summary>
        public override IReadOnlyList<StatementToken> NextResult() => Array.Empty<StatementToken>();

        public override bool Read() => false;

        /// <summary>
        /// Empty, so a second Close does no harm.
        /// </summary>
        public override void Close()
        {
        }

        private static InvalidOperationException Closed() => new("The reader is closed");
    }
}
