/*
 * Declares the connection contract. Current settings are read through getters and changed only
 * through the matching Change methods. Transactions end by commit or rollback, and statements of
 * three kinds are created from the connection.
 */
using JdbcDriver.Backend.Contracts.Enums;

namespace JdbcDriver.Backend.Contracts.Interfaces
{
    /// <summary>
    /// <p>An open connection to a database.</p>
    /// </summary>
    public interface IJdbcConnection
    {
        bool IsAutoCommitMode { get; }
        JdbcTransactionIsolation IsolationLevel { get; }
        JdbcResultSetHoldability Holdability { get; }
        string? Catalog { get; }
        string? State { get; }
        IJdbcDatabaseMetadata Metadata { get; }

        void ChangeAutoCommitMode(bool autoCommit);
        void ChangeCatalog(string catalog);
        void ChangeResultSetHoldability(JdbcResultSetHoldability holdability);
        void ChangeTransactionIsolationLevel(JdbcTransactionIsolation isolation);
        void CommitTransaction();
        void RollbackTransaction();
        /// <summary>
        /// Rolls back to a savepoint that was set earlier on this connection by SetSavepoint under
        /// the same name.
        /// </summary>
        void RollbackTransaction(string savepointName);
        void SetSavepoint(string name);
        string GetSchema();
        bool IsValid();
        void Close();

        /// <summary>
        /// Each statement gets its cursor type, concurrency, holdability and fetch limits when it
        /// is created. The last five arguments stay adjustable afterwards through IJdbcStatement's
        /// setters.
        /// </summary>
        IJdbcBasicStatement CreateStatement(JdbcResultSetType type, JdbcResultSetConcurrency concurrency, JdbcResultSetHoldability holdability,
            int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout);

        /// <summary>
        /// Prepared and callable statements fix their SQL here, so their Execute calls take no SQL.
        /// </summary>
        IJdbcPreparedStatement CreatePreparedStatement(string sql, JdbcResultSetType type, JdbcResultSetConcurrency concurrency, JdbcResultSetHoldability holdability,
            int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout);

        IJdbcCallableStatement CreateCallableStatement(string sql, JdbcResultSetType type, JdbcResultSetConcurrency concurrency, JdbcResultSetHoldability holdability,
            int maxFieldSize, int maxRows, int fetchSize, FetchDirection fetchDirection, int queryTimeout);
    }
}
