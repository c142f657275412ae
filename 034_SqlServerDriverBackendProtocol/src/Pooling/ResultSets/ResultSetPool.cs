/*
 * Pools result set protocol objects. The base pool keeps up to 10 idle result sets and registers
 * new ones in the model's ResultSets map. Create builds each new result set with the injected
 * factory.
 */
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.ResultSet;

namespace SqlServerDriver.Backend.Protocol.Pooling.ResultSets;

internal class ResultSetPool(
    JdbcModel jdbcModel,
    ProtocolResultSet.Factory protocolResultSetFactory
) : BackendProtocolPool<ProtocolResultSet, RdResultSet, IJdbcResultSet>(jdbcModel.ResultSets, 10), IResultSetPool
{
    private readonly ProtocolResultSet.Factory _protocolResultSetFactory = protocolResultSetFactory;

    protected override ProtocolResultSet Create(
        IJdbcResultSet tsql
    ) => _protocolResultSetFactory(tsql);
}
