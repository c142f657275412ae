/*
 * Basic-statement state used while no implementation is attached: each execution call throws the
 * base class's not-ready exception.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic.States
{
    internal class NotReadyState : ProtocolStatementNotReadyState<ProtocolBasicStatement>,
                                   IProtocolBasicStatementState
    {
        /// <summary>
        /// One shared instance is enough, since the state has no fields.
        /// </summary>
        public static NotReadyState Instance { get; } = new();

        private NotReadyState()
        {
        }

        public ExecutionResult Execute(string sql) => throw NotReady();

        public ExecuteBatchResult ExecuteBatch(string[] statements) => throw NotReady();

        public IJdbcResultSet ExecuteQuery(string sql) => throw NotReady();

        public int ExecuteUpdate(string sql) => throw NotReady();
    }
}
