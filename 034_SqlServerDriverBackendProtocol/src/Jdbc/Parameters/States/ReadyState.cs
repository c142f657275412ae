/*
 * Parameter state that forwards remote requests to an attached parameter implementation.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using JdbcDriver.Backend.Contracts.Translators;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Parameters.States
{
    public class ReadyState : IProtocolStatementParameterState
    {
        private readonly IJdbcStatementParameter _parameter;

        public ReadyState(IJdbcStatementParameter parameter)
        {
            _parameter = parameter;
        }

        public void SetValue(RdSetValueRequest? request)
        {
            // Null means the client cleared the value, so the pending value is dropped instead of
            // being set to a null value.
            if (request is null)
            {
                _parameter.ClearPendingValue();
            }
            else
            {
                _parameter.SetValue(request.ToValue(), request.SqlType);
            }
        }

        public void MarkAsOut(int? type)
        {
            // A null type leaves the out marking as it is; nothing is unmarked.
            if (type is not null)
                _parameter.MarkAsOut(type!.Value);
        }
    }
}
