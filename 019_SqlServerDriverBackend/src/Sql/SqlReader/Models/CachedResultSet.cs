/*
 * Holds one buffered result set: the remaining rows in a queue consumed front to back, the column
 * schema, the statement tokens attached to it, and an optional row that was already current when
 * the set was cached. Only StatementTokens can be reassigned after construction.
 */
using System.Data.Common;
using SqlServerDriver.Backend.Sql.SqlReader.States;

namespace SqlServerDriver.Backend.Sql.SqlReader.Models
{
    internal class CachedResultSet
    {
        public CachedResultSet(Queue<CachedRow> rows, IReadOnlyList<DbColumn> columnsSchema,
            IReadOnlyList<StatementToken> statementTokens, CachedRow? currentRow = null)
        {
            Rows = rows;
            ColumnsSchema = columnsSchema;
            StatementTokens = statementTokens;
            CurrentRow = currentRow;
        }

        public CachedRow? CurrentRow { get; }
        public Queue<CachedRow> Rows { get; }
        public IReadOnlyList<DbColumn> ColumnsSchema { get; }
        public IReadOnlyList<StatementToken> StatementTokens { get; set; }
    }
}
