/*
 * Pools prepared statement protocol objects by id. The base pool watches the model's
 * PreparedStatements map for the protocol lifetime and calls Create for each added entry, which
 * passes the id, the entry lifetime and the model to the injected factory. Renting rebinds the
 * object from a with-params initial state.
 */
using JetBrains.Lifetimes;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared;

namespace SqlServerDriver.Backend.Protocol.Pooling.Statements.Prepared;

internal class PreparedStatementPool
    : FrontendProtocolPool<ProtocolPreparedStatement, RdPreparedStatement, RdStatementWithParamsInitialState, IJdbcPreparedStatement>,
        IPreparedStatementPool
{
    private readonly ProtocolPreparedStatement.Factory _protocolPreparedStatementFactory;

    public PreparedStatementPool(Lifetime protocolLifetime, JdbcModel jdbcModel, ProtocolPreparedStatement.Factory protocolPreparedStatementFactory)
        : base(protocolLifetime, jdbcModel.PreparedStatements) => _protocolPreparedStatementFactory = protocolPreparedStatementFactory;

    protected override ProtocolPreparedStatement Create(
        Lifetime lifetime,
        int id,
        RdPreparedStatement rdObject
    ) => _protocolPreparedStatementFactory(id, lifetime, rdObject);
}
