/*
 * Abstract contract for the reader's states; every subclass implements every member. Drain returns
 * the cached result sets, which DrainableSqlDataReader wraps into its next state.
 */
using System.Data.Common;
using SqlServerDriver.Backend.Sql.SqlReader.Models;

namespace SqlServerDriver.Backend.Sql.SqlReader.States
{
    internal abstract class ReaderState
    {
        public abstract bool HasRows { get; }
        public abstract bool IsClosed { get; }

        public abstract Queue<CachedResultSet> Drain();

        public abstract IReadOnlyList<DbColumn> GetColumnSchema();

        public abstract object GetSqlValue(int index);

        public abstract object GetSqlBinary(int index);

        public abstract IReadOnlyList<StatementToken> NextResult();

        public abstract bool Read();

        public abstract void Close();
    }
}
