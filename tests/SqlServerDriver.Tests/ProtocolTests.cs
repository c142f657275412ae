/*
 * Runs the real backend in this process against a frontend protocol that the fixture stands up,
 * then drives the driver's endpoints as blocking calls and checks the answers. BackendFixture
 * opens a server wire on its own scheduler thread and creates the JdbcModel there. It then builds
 * the backend container and points its protocol host at the wire's port. The driver is usable only
 * once the backend has filled Model.Driver. xUnit shares one fixture across all ProtocolTests, so
 * a test that stops the host builds a fixture of its own.
 */
using Autofac;
using JdbcDriver.Backend.Contracts.Exceptions;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using SqlServerDriver.Backend;
using SqlServerDriver.Backend.Protocol.Initialization;
using Xunit;

namespace SqlServerDriver.Tests;

/// <summary>
/// The backend as its start joins it (its container and protocol host), serving a frontend that
/// listens on a loopback port in this process.
/// </summary>
public sealed class BackendFixture : IDisposable
{
    /// <summary>
    /// Owns every lifetime-bound object here (scheduler thread, wire, protocol, model), so
    /// terminating it in Dispose ends them all together.
    /// </summary>
    private readonly LifetimeDefinition _lifetime = Lifetime.Define();
    private readonly IContainer _container;
    /// <summary>
    /// Set by the host's stop callback; a test waits on it to see the backend stop.
    /// </summary>
    public readonly ManualResetEventSlim Stopped = new();
    public readonly IScheduler Scheduler;
    public readonly JdbcModel Model;
    public readonly RdDriver Driver;

    public BackendFixture()
    {
        var lifetime = _lifetime.Lifetime;
        Scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
        var wire = new SocketWire.Server(lifetime, Scheduler, null, "IDE");
        var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Client), Scheduler, wire, lifetime);
        JdbcModel model = null;
        // The model has to be created on the protocol's scheduler thread, so it is queued there;
        // the constructor then spins for up to 10 seconds until the assignment is visible.
        Scheduler.Queue(() => model = new JdbcModel(lifetime, protocol));
        SpinWait.SpinUntil(() => model != null, TimeSpan.FromSeconds(10));
        Model = model;

        _container = Program.BuildContainer(lifetime);
        var host = _container.Resolve<IProtocolHost>();
        // The wire is already listening at this point, so giving the host its port makes the
        // backend connect to this frontend.
        host.Initialize(wire.Port, lifetime);
        host.OnStop(Stopped.Set);

        // The backend sets Driver over the protocol after it connects; the wait is bounded at 30
        // seconds, and after a timeout Driver would be null despite the null-forgiving operator.
        SpinWait.SpinUntil(() => Model.Driver.Value != null, TimeSpan.FromSeconds(30));
        Driver = Model.Driver.Value!;
    }

    /// <summary>
    /// The model exposes each call as an endpoint, and the cast reaches the caller side of the same
    /// object; Sync blocks the test thread for the reply under the given timeouts.
    /// </summary>
    public TRes Call<TReq, TRes>(IRdEndpoint<TReq, TRes> endpoint, TReq request) =>
        ((IRdCall<TReq, TRes>)endpoint).Sync(request, new RpcTimeouts(TimeSpan.FromSeconds(1), TimeSpan.FromMinutes(1)));

    public void Dispose()
    {
        // The lifetime ends first, stopping the scheduler and wire before the container the
        // backend was resolved from is disposed.
        _lifetime.Terminate();
        _container.Dispose();
    }
}

public class ProtocolTests : IClassFixture<BackendFixture>
{
    private readonly BackendFixture _backend;

    public ProtocolTests(BackendFixture backend) => _backend = backend;

    /// <summary>
    /// For example, Info("Server=x", ("Connect Timeout", "7")) gives the URL with one property,
    /// Connect Timeout = 7.
    /// </summary>
    private static RdConnectionInfo Info(string url, params (string, string)[] properties) =>
        new(url, properties.Select(p => new RdConnectionProperty(p.Item1, p.Item2)).ToList());

    [Fact]
    public void ConnectToUnreachableServer_IsAnsweredWithTheDatabaseError()
    {
        // Port 1 on loopback with a three-second timeout makes the connect fail quickly, and the
        // backend's DbmsException reaches the caller as an RdFault carrying its type name and
        // message.
        var fault = Assert.Throws<RdFault>(() => _backend.Call(_backend.Driver.Connect, Info("Data Source=127.0.0.1,1;Connect Timeout=3")));

        Assert.Equal(typeof(DbmsException).FullName, fault.ReasonTypeFqn);
        Assert.Contains("SQL Server", fault.ReasonMessage);
        // A failed connect must leave no entry in the shared model's connections.
        Assert.Empty(_backend.Model.Connections);
    }

    [Fact]
    public void MalformedUrl_IsAnsweredAsExpectedErrorAndNotAccepted()
    {
        // "never" is no number, so the URL cannot be parsed, yet the failure still arrives as a
        // DbmsException.
        var fault = Assert.Throws<RdFault>(() => _backend.Call(_backend.Driver.Connect, Info("Data Source=x;Connect Timeout=never")));

        Assert.Equal(typeof(DbmsException).FullName, fault.ReasonTypeFqn);
        Assert.False(_backend.Call(_backend.Driver.AcceptsUrl, "Data Source=x;No Such Keyword=1"));
        Assert.True(_backend.Call(_backend.Driver.AcceptsUrl, "Server=(local)"));
    }

    [Fact]
    public void PropertyInfo_GivesTheMergedValues_ButNeverThePassword()
    {
        var properties = _backend.Call(_backend.Driver.GetPropertyInfo,
            Info("Server=localhost,1433;Password=secret", ("Connect Timeout", "7"))).ToDictionary(p => p.Name);

        Assert.Equal("127.0.0.1,1433", properties["Data Source"].Value);
        Assert.True(properties["Data Source"].Required);
        Assert.Equal("7", properties["Connect Timeout"].Value);
        Assert.Equal("False", properties["Encrypt"].Value);
        // The URL sets a password, but its property comes back empty.
        Assert.Equal(string.Empty, properties["Password"].Value);
        Assert.Equal(new[] { "ReadOnly", "ReadWrite" }, properties["ApplicationIntent"].Choices);
    }

    [Fact]
    public void PropertyInfo_KeepsAValueThatHoldsASemicolon()
    {
        var properties = _backend.Call(_backend.Driver.GetPropertyInfo,
            Info("Server=localhost", ("Application Name", "Reports; nightly"))).ToDictionary(p => p.Name);

        Assert.Equal("Reports; nightly", properties["Application Name"].Value);
    }

    [Fact]
    public void Terminate_StopsTheHost()
    {
        // Firing Terminate stops the host, which would leave the shared fixture unusable, so this
        // test builds its own.
        var backend = new BackendFixture();
        try
        {
            // Signals may only be fired on the protocol's scheduler, so the fire is queued there.
            backend.Scheduler.Queue(() => ((ISignal<Unit>)backend.Model.Terminate).Fire(Unit.Instance));
            Assert.True(backend.Stopped.Wait(TimeSpan.FromSeconds(30)));
        }
        finally
        {
            backend.Dispose();
        }
    }
}
