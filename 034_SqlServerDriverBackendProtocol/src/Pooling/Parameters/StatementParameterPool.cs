/*
 * Pools statement parameter protocol objects by id. The base pool watches the model's Parameters
 * map for the protocol lifetime and calls Create for each new entry, which passes the id, the
 * entry lifetime and the model to the injected factory. Renting then rebinds the object to a
 * parameter implementation built from its initial state.
 */
using JetBrains.Lifetimes;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Parameters;

namespace SqlServerDriver.Backend.Protocol.Pooling.Parameters;

internal class StatementParameterPool :
    FrontendProtocolPool<ProtocolStatementParameter, RdStatementParameter, RdStatementParameterInitialState, IJdbcStatementParameter>,
    IStatementParameterPool
{
    private readonly ProtocolStatementParameter.Factory _protocolStatementParameterFactory;

    public StatementParameterPool(Lifetime protocolLifetime, JdbcModel jdbcModel, ProtocolStatementParameter.Factory protocolStatementParameterFactory)
        : base(protocolLifetime, jdbcModel.Parameters) => _protocolStatementParameterFactory = protocolStatementParameterFactory;

    protected override ProtocolStatementParameter Create(
        Lifetime lifetime,
        int id,
        RdStatementParameter rdObject
    ) => _protocolStatementParameterFactory(id, lifetime, rdObject);
}
