/*
 * Turns RdConnectionInfo requests into JDBC driver calls. It unpacks the URL and properties,
 * converts the properties to a map, and turns the driver's property descriptions into response
 * objects.
 */
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Interfaces;
using JdbcDriver.Backend.Contracts.Models;
using SqlServerDriver.Backend.Protocol.Pooling.Connections;
using SqlServerDriver.Backend.Protocol.Translators;

using SqlServerDriver.Backend.Protocol.Utils;


namespace SqlServerDriver.Backend.Protocol.Jdbc;

internal partial class ProtocolDriver
{
    private readonly IJdbcDriver _driver;
    private readonly JdbcModel _rdModel;
    private readonly IExceptionConverter _exceptionConverter;
    private readonly IConnectionPool _connectionsPool;

    private RdDriver? _rdDriver;

    public ProtocolDriver(
        IJdbcDriver driver,
        JdbcModel rdModel,
        IExceptionConverter exceptionConverter,
        IConnectionPool connectionsPool)
    {
        _driver = driver;
        _rdModel = rdModel;
        _exceptionConverter = exceptionConverter;
        _connectionsPool = connectionsPool;

        Subscribe();
    }

    public delegate ProtocolDriver Factory();

    private RdDriverPropertyInfo[] GetPropertyInfo(RdConnectionInfo connectionInfo)
    {
        var (url, properties) = connectionInfo;

        return _driver
            .GetPropertyInfo(url, properties.ToMap())
            .Select(tuple => tuple.Item1.ToResponse(tuple.Item2))
            .ToArray();
    }

    private RdConnectionInitialState Connect(RdConnectionInfo connectionInfo)
    {
        var (url, properties) = connectionInfo;
        var jdbcConnection = _driver.Connect(url, properties.ToMap());

        // New connections go into the connection pool, and only the pooled wrapper's initial state
        // is returned.
        return _connectionsPool!.Rent(jdbcConnection!).CreateInitialState();
    }
}
