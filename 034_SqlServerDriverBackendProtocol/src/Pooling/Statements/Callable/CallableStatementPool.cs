/*
 * Pools callable statement protocol objects by id. The base pool watches the model's
 * CallableStatements map and calls Create for each added entry, which passes the id, the entry's
 * lifetime and the model to the injected factory. Renting rebinds the object using the same
 * with-params initial state type that the prepared statement pool uses.
 */
using JetBrains.Lifetimes;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared;

namespace SqlServerDriver.Backend.Protocol.Pooling.Statements.Callable;

internal class CallableStatementPool :
    FrontendProtocolPool<ProtocolCallableStatement, RdCallableStatement, RdStatementWithParamsInitialState, IJdbcCallableStatement>,
    ICallableStatementPool
{
    private readonly ProtocolCallableStatement.Factory _protocolCallableStatementFactory;

    public CallableStatementPool(Lifetime protocolLifetime, JdbcModel jdbcModel, ProtocolCallableStatement.Factory protocolCallableStatementFactory)
        : base(protocolLifetime, jdbcModel.CallableStatements) => _protocolCallableStatementFactory = protocolCallableStatementFactory;

    protected override ProtocolCallableStatement Create(
        Lifetime lifetime,
        int id,
        RdCallableStatement rdObject
    ) => _protocolCallableStatementFactory(id, lifetime, rdObject);
}
