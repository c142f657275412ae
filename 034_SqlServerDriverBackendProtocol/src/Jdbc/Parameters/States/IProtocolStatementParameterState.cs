/*
 * Parameter state operations: set a value from a request, or mark the parameter as output.
 */
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Jdbc.Parameters.States;

public interface IProtocolStatementParameterState
{
    void SetValue(RdSetValueRequest request);
    void MarkAsOut(int? type);
}
