/*
 * Opens an Rd client connection to the worker on the given port and waits until the generated
 * model reports that it is connected. Connect blocks the calling thread, polling every 50 ms, and
 * returns a wrapper exposing the model.
 */
using System;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using static JetBrains.Rd.Impl.SocketWire;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using ILogger = JetBrains.Util.ILogger;

namespace Rider.Sqlproj.Host.Worker.Process;

internal sealed class SqlProjWorkerConnection
{
    private static readonly ILogger Log = Logger.GetLogger<SqlProjWorkerConnection>();

    public SqlProjWorkerConnection(SqlProjWorkerToBackendModel model)
    {
        Model = model;
    }

    public SqlProjWorkerToBackendModel Model { get; }

    public static SqlProjWorkerConnection Connect(Lifetime lifetime, int port, IScheduler scheduler)
    {
        var protocol = CreateProtocol(lifetime, port, scheduler);
        SqlProjWorkerToBackendModel model = null;
        //even though we are in ubsent thread we need to synchronize on the protocol scheduler
        protocol.Scheduler.Queue(() => { model = new SqlProjWorkerToBackendModel(lifetime, protocol); });

        // The model is assigned by the queued action, so it may still be null here. The loop exits
        // only once Connected is true, and it ends in OperationCanceledException if the lifetime
        // dies first.
        while (model?.Connected?.Value != true)
        {
            if (!lifetime.IsAlive)
            {
                Log.Warn("Protocol connection attempt was cancelled");
                throw new OperationCanceledException("Protocol connection attempt was cancelled");
            }

            Thread.Sleep(TimeSpan.FromMilliseconds(50));
        }

        return new SqlProjWorkerConnection(model);
    }

    private static IProtocol CreateProtocol(Lifetime lifetime, int port, IScheduler scheduler)
    {
        // Client identities are paired with the client socket wire, and the protocol and wire
        // share the same lifetime and scheduler.
        var wire = new Client(lifetime, scheduler, port, "SqlProjWorker.Process");
        var protocol = new Protocol("Backend to SqlProjWorker", new Serializers(),
            new Identities(IdKind.Client), scheduler, wire, lifetime);
        return protocol;
    }
}
