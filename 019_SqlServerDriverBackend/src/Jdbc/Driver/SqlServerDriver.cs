/*
 * Turns a URL plus extra properties into a connection, checks whether a URL parses, and reports
 * each known property's current value. Connect and GetPropertyInfo both merge the properties into
 * the URL and validate through ConnectionStringUtils, rethrowing any parse error via AsExpected.
 * Each connection's factory is resolved in a new child of the root Autofac scope. Every child is
 * tied to one shared lifetime, so Close terminates it and disposes every child scope created so
 * far.
 */
using System.Collections.Generic;
using Autofac;
using JetBrains.Lifetimes;
using Microsoft.Data.SqlClient;
using SqlServerDriver.Backend.Factories.Interfaces;
using SqlServerDriver.Backend.Jdbc.Driver.Properties.Provider;
using SqlServerDriver.Backend.Jdbc.Driver.Utils;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;

namespace SqlServerDriver.Backend.Jdbc.Driver;

internal class SqlServerDriver : IJdbcDriver
{
    private readonly IDriverPropertyProvider _driverPropertyProvider;
    private readonly LifetimeDefinition _lifetimeDefinition;

    private readonly ILifetimeScope _rootScope;

    public SqlServerDriver(IDriverPropertyProvider driverPropertyProvider, ILifetimeScope rootScope)
    {
        _driverPropertyProvider = driverPropertyProvider;
        _lifetimeDefinition = new LifetimeDefinition();
        _rootScope = rootScope;
    }

    public IJdbcConnection Connect(string url, IReadOnlyDictionary<string, string> properties)
    {
        var (exception, connectionStringBuilder) =
            ConnectionStringUtils.Validate(ConnectionStringUtils.Merge(url, properties));

        if (exception != null)
        {
            throw exception.AsExpected();
        }

        // The builder's ConnectionString holds the merged values behind a leading Encrypt=false,
        // with MARS and pooling turned off and the rewritten Data Source.
        return GetScopedFactory().CreateConnection(_lifetimeDefinition.Lifetime,
            connectionStringBuilder!.ConnectionString);
    }

    public bool AcceptsUrl(string url)
    {
        // Only parsing is checked, and extra properties are not merged in; an empty URL passes
        // too, since it parses and its empty Data Source is returned unchanged.
        var (exception, _) = ConnectionStringUtils.Validate(url);

        return exception == null;
    }

    public IEnumerable<(IDriverProperty, string)> GetPropertyInfo(string url,
        IReadOnlyDictionary<string, string> properties)
    {
        var (exception, connectionStringBuilder) =
            ConnectionStringUtils.Validate(ConnectionStringUtils.Merge(url, properties));

        if (exception != null)
        {
            throw exception.AsExpected();
        }

        var result = new List<(IDriverProperty, string)>();

        foreach (var driverProperty in _driverPropertyProvider.GetAll())
        {
            // The password is always reported as its default, so the supplied one is never echoed
            // back. Every other Name is used as a builder key, and the builder indexer throws for
            // a keyword it does not know.
            var value = driverProperty.Name == "Password"
                ? driverProperty.DefaultValue
                : connectionStringBuilder![driverProperty.Name].ToString()!;

            result.Add((driverProperty, value)!);
        }

        return result;
    }

    public void Close()
    {
        _lifetimeDefinition.Terminate();
    }

    private IJdbcEntitiesFactory GetScopedFactory()
    {
        // Each Connect call adds one such scope, which lives until Close terminates the shared
        // lifetime.
        var childScope = _rootScope.BeginLifetimeScope();

        _lifetimeDefinition.Lifetime.OnTermination(() =>
        {
            childScope.Dispose();
        });

        return childScope.Resolve<IJdbcEntitiesFactory>();
    }
}
