/*
 * Declares the result-set contract. The cursor is moved by methods that push the rows they reach
 * into an IRowsReceiver and take a CancellationToken. The contract also covers row edits and the
 * per-column metadata of the set.
 */
using System.Threading;
using JdbcDriver.Backend.Contracts.Enums;
using JdbcDriver.Backend.Contracts.Models;

namespace JdbcDriver.Backend.Contracts.Interfaces
{
    /// <summary>
    /// <p>The rows of a result, read by cursor moves: each move hands the rows it reaches to the receiver.</p>
    /// </summary>
    public interface IJdbcResultSet
    {
        /// <summary>
        /// FetchSize and FetchDirection are the only settings a caller can change on an open set;
        /// the other properties are read-only.
        /// </summary>
        int FetchSize { get; set; }
        FetchDirection FetchDirection { get; set; }
        JdbcResultSetType Type { get; }
        int UnderlyingCursorType { get; }
        JdbcResultSetConcurrency Concurrency { get; }
        JdbcResultSetHoldability Holdability { get; }
        int ColumnsCount { get; }
        int RowsCount { get; }
        IEnumerable<IJdbcResultSetColumnMetadata> ColumnsMetadata { get; }

        /// <summary>
        /// Moves hand their rows to the receiver instead of returning them, so one call can deliver
        /// several rows before it finishes.
        /// </summary>
        void Next(IRowsReceiver receiver, CancellationToken token);
        void Previous(IRowsReceiver receiver, CancellationToken token);
        void First(IRowsReceiver receiver, CancellationToken token);
        void Last(IRowsReceiver receiver, CancellationToken token);
        /// <summary>
        /// Relative moves by an offset of rows from the current position. Absolute goes to a
        /// position given as a number.
        /// </summary>
        void Relative(IRowsReceiver receiver, int rows, CancellationToken token);
        void Absolute(IRowsReceiver receiver, int position, CancellationToken token);
        void Refresh(IRowsReceiver receiver, CancellationToken token);
        /// <summary>
        /// BeforeFirst and AfterLast only place the cursor. They take no receiver, so they deliver
        /// no rows.
        /// </summary>
        void BeforeFirst();
        void AfterLast();
        void InsertRow(RdInsertRowRequest request);
        void UpdateRow(RdUpdateRowRequest request);
        void DeleteRow(RdDeleteRowRequest request);
        void Close();
    }

    /// <summary>
    /// <p>Takes the rows of one cursor move; Done ends the move.</p>
    /// </summary>
    public interface IRowsReceiver
    {
        void Add(RdGetResultSetRow row);
        void Done();
    }

    public interface IJdbcResultSetColumnMetadata
    {
        string DatabaseName { get; }
        string OwnerName { get; }
        string TableName { get; }
        string ColumnName { get; }
        string ColumnLabel { get; }
        int DisplaySize { get; }
        int SqlType { get; }
        string TypeName { get; }
        /// <summary>
        /// Precision and Scale may be null where a column has no such value.
        /// </summary>
        int? Precision { get; }
        int? Scale { get; }
        bool IsAutoIncrement { get; }
        bool IsCaseSensitive { get; }
        bool IsCurrency { get; }
        bool IsUpdatable { get; }
        bool IsDefinitelyUpdatable { get; }
        bool IsNullable { get; }
        bool IsReadonly { get; }
        bool IsSearchable { get; }
        bool IsSigned { get; }
    }
}
