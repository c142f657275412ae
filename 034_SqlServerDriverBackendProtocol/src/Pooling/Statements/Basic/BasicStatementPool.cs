/*
 * Pools basic statement protocol objects by id. The base pool watches the model's BasicStatements
 * map and calls Create for each added entry, which passes the id, the entry's lifetime and the
 * model to the injected factory. Renting rebinds the object using the basic statement's initial
 * state.
 */
using JetBrains.Lifetimes;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic;

namespace SqlServerDriver.Backend.Protocol.Pooling.Statements.Basic;

internal class BasicStatementPool :
    FrontendProtocolPool<ProtocolBasicStatement, RdBasicStatement, RdBasicStatementInitialState, IJdbcBasicStatement>,
    IBasicStatementPool
{
    private readonly ProtocolBasicStatement.Factory _protocolBasicStatementFactory;

    public BasicStatementPool(Lifetime protocolLifetime, JdbcModel jdbcModel, ProtocolBasicStatement.Factory protocolBasicStatementFactory)
        : base(protocolLifetime, jdbcModel.BasicStatements) => _protocolBasicStatementFactory = protocolBasicStatementFactory;

    protected override ProtocolBasicStatement Create(
        Lifetime lifetime,
        int id,
        RdBasicStatement rdObject
    ) => _protocolBasicStatementFactory(id, lifetime, rdObject);
}
