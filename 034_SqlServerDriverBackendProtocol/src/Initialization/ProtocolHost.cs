/*
 * Connects an Rd protocol to a loopback port and publishes its JdbcModel. Initialize starts a
 * dedicated single-thread scheduler, builds a client wire and protocol on it, creates the model on
 * that thread, then runs the driver factory there too. OnStop and GetModel rely on fields that
 * Initialize sets, so Initialize must be called first.
 */
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using static JetBrains.Rd.Impl.SocketWire;
using SqlServerDriver.Backend.Protocol.Jdbc;
using System;
using System.Net;
using System.Threading;
using SqlServerDriver.Backend.Protocol.Utils;

namespace SqlServerDriver.Backend.Protocol.Initialization;

internal class ProtocolHost : IProtocolHost
{
    private readonly ProtocolDriver.Factory _protocolDriverFactory;
    private IScheduler _scheduler;
    private JdbcModel _jdbcModel;

    /// <summary>
    /// Initializes a new instance of <see cref="ProtocolHost"/>
    /// </summary>
    public ProtocolHost(ProtocolDriver.Factory protocolDriverFactory)
    {
        _protocolDriverFactory = protocolDriverFactory;
    }

    public void Initialize(int portId, Lifetime lifetime)
    {
        _scheduler = RunScheduler(lifetime);
        IProtocol protocol = PrepareProtocol(portId, _scheduler, lifetime);
        _jdbcModel = PrepareModel(_scheduler, protocol, lifetime);

        // Driver initialization must run on the protocol thread
        _scheduler.QueueAndWait(CreateDriver);
    }

    public void OnStop(Action action)
    {
        // Registration runs on the protocol thread; the action fires once on Terminate, under an
        // eternal lifetime so no shorter lifetime cancels it.
        _scheduler.QueueAndWait(() => _jdbcModel.Terminate.AdviseOnce(Lifetime.Eternal, _ => action()));
    }

    public JdbcModel GetModel()
    {
        // Model is thread safe
        return _jdbcModel;
    }

    private static IScheduler RunScheduler(Lifetime lifetime)
    {
        return SingleThreadScheduler.RunOnSeparateThread(lifetime, "Driver Backend Protocol Thread");
    }

    private static IProtocol PrepareProtocol(int portId, IScheduler scheduler, Lifetime lifetime)
    {
        var ip = IPAddress.Loopback;
        var endPoint = new IPEndPoint(ip, portId);

        // Client wire, so this side connects to a listener already on the port rather than
        // listening itself.
        var wire = new Client(lifetime, scheduler, endPoint, "ProtocolDriver.Backend");

        var protocol = new JetBrains.Rd.Impl.Protocol("ProtocolDriver.Backend", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
        return protocol;
    }

    private static JdbcModel PrepareModel(IScheduler scheduler, IProtocol protocol, Lifetime lifetime)
    {
        JdbcModel model = null;

        // Model must be created on the protocol thread
        scheduler.Queue(() => model = new JdbcModel(lifetime, protocol));

        // Polls every 50 ms until the queued constructor has run; if the lifetime ends first,
        // ThrowIfNotAlive throws instead of looping forever.
        while (model == null)
        {
            lifetime.ThrowIfNotAlive();
            Thread.Sleep(50);
        }

        return model;
    }

    private void CreateDriver()
    {
        _protocolDriverFactory();
    }
}
