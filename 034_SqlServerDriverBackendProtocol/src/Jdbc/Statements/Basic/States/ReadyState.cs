/*
 * Basic-statement state that forwards each SQL execution call, unchanged, to the attached
 * statement implementation.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic.States
{
    internal class ReadyState : ProtocolStatementReadyState<IJdbcBasicStatement>,
                                IProtocolBasicStatementState
    {
        /// <summary>
        /// The statement is kept by the base class and reached here through its Statement property.
        /// </summary>
        public ReadyState(IJdbcBasicStatement statement) : base(statement)
        {
        }

        public ExecutionResult Execute(string sql) => Statement.Execute(sql);

        public ExecuteBatchResult ExecuteBatch(string[] statements) => Statement.ExecuteBatch(statements);

        public IJdbcResultSet ExecuteQuery(string sql) => Statement.ExecuteQuery(sql);

        public int ExecuteUpdate(string sql) => Statement.ExecuteUpdate(sql);
    }
}
