/*
 * Names the pool of protocol result sets for the JDBC result set interface; it adds no members of
 * its own.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using SqlServerDriver.Backend.Protocol.Jdbc.ResultSet;

namespace SqlServerDriver.Backend.Protocol.Pooling.ResultSets;

internal interface IResultSetPool : IProtocolPool<ProtocolResultSet, IJdbcResultSet>
{
}
