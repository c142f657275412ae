/*
 * Registers the protocol layer with Autofac: one shared host, the JdbcModel the host provides, one
 * shared pool per object kind, and the protocol object types. Every pool takes a JdbcModel, so
 * resolving any pool first resolves the host and asks it for the model. The pools build protocol
 * objects through factory delegates that Autofac supplies for these registered types.
 */
using Autofac;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Initialization;
using SqlServerDriver.Backend.Protocol.Jdbc;
using SqlServerDriver.Backend.Protocol.Jdbc.Connection;
using SqlServerDriver.Backend.Protocol.Jdbc.Parameters;
using SqlServerDriver.Backend.Protocol.Jdbc.ResultSet;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Basic;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Callable;
using SqlServerDriver.Backend.Protocol.Jdbc.Statements.Prepared;
using SqlServerDriver.Backend.Protocol.Pooling.Connections;
using SqlServerDriver.Backend.Protocol.Pooling.Parameters;
using SqlServerDriver.Backend.Protocol.Pooling.ResultSets;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Basic;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Callable;
using SqlServerDriver.Backend.Protocol.Pooling.Statements.Prepared;

namespace SqlServerDriver.Backend.Protocol;

public class ProtocolModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder
            .RegisterType<ProtocolHost>()
            .As<IProtocolHost>()
            .SingleInstance();

        // This registration has no SingleInstance, so each resolve calls GetModel again. The
        // registration does not cache the result itself.
        builder
            .Register(context => context.Resolve<IProtocolHost>().GetModel())
            .As<JdbcModel>();

        // SingleInstance gives one free list per object kind for the whole container. Pools
        // created per dependency would each start empty, and the frontend pools would each
        // subscribe to the model map again.
        builder
            .RegisterType<ConnectionPool>()
            .As<IConnectionPool>()
            .SingleInstance();

        builder
            .RegisterType<ResultSetPool>()
            .As<IResultSetPool>()
            .SingleInstance();

        builder
            .RegisterType<BasicStatementPool>()
            .As<IBasicStatementPool>()
            .SingleInstance();

        builder
            .RegisterType<PreparedStatementPool>()
            .As<IPreparedStatementPool>()
            .SingleInstance();

        builder
            .RegisterType<CallableStatementPool>()
            .As<ICallableStatementPool>()
            .SingleInstance();

        builder
            .RegisterType<StatementParameterPool>()
            .As<IStatementParameterPool>()
            .SingleInstance();

        // InstancePerDependency makes each resolve, and each call of a generated factory delegate,
        // produce a new object. The pools rely on this to get distinct objects.
        builder
            .RegisterType<ProtocolDriver>()
            .AsSelf()
            .InstancePerDependency();

        builder
            .RegisterType<ProtocolConnection>()
            .AsSelf()
            .InstancePerDependency();

        builder
            .RegisterType<ProtocolBasicStatement>()
            .AsSelf()
            .InstancePerDependency();

        builder
            .RegisterType<ProtocolPreparedStatement>()
            .AsSelf()
            .InstancePerDependency();

        builder
            .RegisterType<ProtocolCallableStatement>()
            .AsSelf()
            .InstancePerDependency();

        builder
            .RegisterType<ProtocolResultSet>()
            .AsSelf()
            .InstancePerDependency();

        builder
            .RegisterType<ProtocolStatementParameter>()
            .AsSelf()
            .InstancePerDependency();

        builder
            .RegisterType<ProtocolDatabaseMetadata>()
            .AsSelf()
            .InstancePerDependency();
    }
}
