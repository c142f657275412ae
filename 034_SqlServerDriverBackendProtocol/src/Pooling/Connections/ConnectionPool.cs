/*
 * Pools connection protocol objects. The base pool keeps up to 10 idle connections and registers
 * new ones in the model's Connections map. Create builds each new connection with the injected
 * factory from the given connection implementation.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Connection;

namespace SqlServerDriver.Backend.Protocol.Pooling.Connections;

internal class ConnectionPool(
    JdbcModel jdbcModel,
    ProtocolConnection.Factory protocolConnectionFactory
) : BackendProtocolPool<ProtocolConnection, RdConnection, IJdbcConnection>(
    jdbcModel.Connections,
    10
), IConnectionPool
{
    private readonly ProtocolConnection.Factory _protocolConnectionFactory = protocolConnectionFactory;

    protected override ProtocolConnection Create(
        IJdbcConnection tsql
    ) => _protocolConnectionFactory(tsql);
}
