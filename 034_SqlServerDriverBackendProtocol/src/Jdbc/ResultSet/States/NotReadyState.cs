/*
 * Result-set state used between Close and the next attached implementation: every operation throws
 * a not-ready exception, except Close.
 */
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Exceptions;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Jdbc.ResultSet.States
{
    public class NotReadyState : IResultSetState
    {
        /// <summary>
        /// A single shared instance; it holds no fields, so every ProtocolResultSet can use it.
        /// </summary>
        public static NotReadyState Instance { get; } = new();

        private NotReadyState()
        {
        }

        public void Next() => throw NotReady();

        public void Previous() => throw NotReady();

        public void First() => throw NotReady();

        public void Last() => throw NotReady();

        public void Relative(int rows) => throw NotReady();

        public void Absolute(int position) => throw NotReady();

        public void SetFetchSize(int fetchSize) => throw NotReady();

        public void SetFetchDirection(int direction) => throw NotReady();

        public void Refresh() => throw NotReady();

        public void BeforeFirst() => throw NotReady();

        public void AfterLast() => throw NotReady();

        public void InsertRow(RdInsertRowRequest request) => throw NotReady();

        public void UpdateRow(RdUpdateRowRequest request) => throw NotReady();

        public void DeleteRow(RdDeleteRowRequest request) => throw NotReady();

        /// <summary>
        /// Closing is a no-op, so a second Close, from a remote Close and then lifetime termination
        /// for example, succeeds harmlessly.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// No initial state can be built without a result set, so this throws like the navigation
        /// calls.
        /// </summary>
        public RdResultSetInitialState CreateInitialState(int id) => throw NotReady();

        private static ProtocolObjectNotReadyException NotReady() => new(nameof(ProtocolResultSet));
    }
}
