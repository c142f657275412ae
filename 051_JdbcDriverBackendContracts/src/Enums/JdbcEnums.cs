/*
 * Defines the integer-valued enums shared by the backend contracts. Their values are fixed numbers
 * rather than ordinals, so an int received from the frontend casts straight to the matching
 * member.
 */
namespace JdbcDriver.Backend.Contracts.Enums
{
    /// <summary>
    /// <p>The values are the frontend's (JDBC's) constants, as they come over the wire.</p>
    /// </summary>
    public enum JdbcResultSetType
    {
        ForwardOnly = 1003,
        ScrollInsensitive = 1004,
        ScrollSensitive = 1005
    }

    public enum JdbcResultSetConcurrency
    {
        ReadOnly = 1007,
        Updatable = 1008
    }

    public enum JdbcResultSetHoldability
    {
        HoldCursorsOverCommit = 1,
        CloseCursorsAtCommit = 2
    }

    public enum JdbcTransactionIsolation
    {
        /// <summary>
        /// Apart from None, each isolation level is a distinct single bit, with Snapshot far above
        /// the rest. An int not in this list still casts but matches no named member.
        /// </summary>
        None = 0,
        ReadUncommitted = 1,
        ReadCommitted = 2,
        RepeatableRead = 4,
        Serializable = 8,
        Snapshot = 4096
    }

    public enum FetchDirection
    {
        Forward = 1000,
        Reverse = 1001,
        Unknown = 1002
    }

    public enum JdbcParameterDirection
    {
        Unknown = 0,
        In = 1,
        InOut = 2,
        Out = 4
    }

    public enum JdbcNullability
    {
        NoNulls = 0,
        Nullable = 1,
        Unknown = 2
    }
}
