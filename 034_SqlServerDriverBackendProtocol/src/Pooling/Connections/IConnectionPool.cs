/*
 * Names the pool of protocol connections for the JDBC connection interface; it adds no members of
 * its own.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using SqlServerDriver.Backend.Protocol.Jdbc.Connection;

namespace SqlServerDriver.Backend.Protocol.Pooling.Connections;

internal interface IConnectionPool : IProtocolPool<ProtocolConnection, IJdbcConnection>
{
}
