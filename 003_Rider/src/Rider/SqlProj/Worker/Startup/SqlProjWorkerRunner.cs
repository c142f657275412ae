/*
 * Starts the SQL projects worker process. It connects as a socket client to the Rider backend on
 * the given port, loads the SSDT tools, opens a socket server for the Rider frontend and hands
 * that server's port to the backend, then initializes the component container with both models.
 * Everything up to the watchdog setup runs inside one single-thread scheduler on the calling
 * thread, bound to the backend lifetime, while the frontend protocol gets a thread of its own. The
 * steps run in strict order and any failure stops setup: a backend timeout only logs, a loading
 * failure sends a failure status, and a frontend timeout sends Ready(false).
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Rider.SqlProj.Shared;
using Rider.SqlProj.Worker.DI;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.Startup.ToolsLoading;

namespace Rider.SqlProj.Worker.Startup;

internal class SqlProjWorkerRunner
{
    /// <summary>
    /// These are the upper bounds for the two connection waits in ConnectToBackend and
    /// ConnectToFrontend. When one elapses, Start logs an error and shuts down instead of waiting
    /// any longer.
    /// </summary>
    private readonly TimeSpan myWaitForFrontendConnectionTimeout = TimeSpan.FromSeconds(60);
    private readonly TimeSpan myWaitForBackendConnectionTimeout = TimeSpan.FromSeconds(60);
    /// <summary>
    /// This grace period is passed to the parent-process watchdog together with VoidShutdown as its
    /// shutdown action.
    /// </summary>
    private readonly TimeSpan myProcessWatchdogGracefulTimeout = TimeSpan.FromSeconds(5);

    private readonly ILogger myLogger = Logger.GetLogger<SqlProjWorkerRunner>();

    public void Start(SqlProjWorkerOptions options)
    {
        try
        {
            myLogger.Info("Sql Projects Worker process with Id = {0}", Process.GetCurrentProcess().Id);

            // There are two separate lifetime definitions so that each protocol can be torn down
            // on its own scheduler. The backend lifetime also bounds the scheduler loop started
            // below.
            var frontendModelLifetimeDefinition = Lifetime.Define();
            var frontendLifetime = frontendModelLifetimeDefinition.Lifetime;

            var backendModelLifetimeDefinition = Lifetime.Define();
            var backendLifetime = backendModelLifetimeDefinition.Lifetime;

            // These are captured by the local VoidShutdown function. Each stays null until its
            // connect step has created a model, and VoidShutdown skips any model that is still
            // null.
            Models.SqlProjWorkerToBackendModel? backend = null;
            SqlProjWorkerToFrontendModel? frontend = null;

            // The container is disposed at the end of the try block, whether setup succeeded or
            // threw.
            using var container = new SqlProjWorkerComponentContainer();

            // The lambda runs on the calling thread, and rawScheduler becomes the backend
            // protocol's scheduler. ConnectToFrontend also queues work onto this same scheduler
            // and pumps it.
            SingleThreadScheduler.RunInCurrentStackframe(backendLifetime, "Sql Projects Worker to Rider Backend Scheduler",
                rawScheduler =>
                {
                    // The backend wire connects to options.FrontendPort.
                    var (connectedToBackend, backendModel) = ConnectToBackend(rawScheduler, backendLifetime, options.FrontendPort);
                    // The model is assigned before the connection check so that VoidShutdown can
                    // terminate the backend lifetime even when the connection timed out.
                    backend = backendModel;

                    if (!connectedToBackend)
                    {
                        myLogger.Error("Connection to Rider Backend timed-out");
                        VoidShutdown();
                        return;
                    }

                    // Loading starts only once the backend is connected, so a loading failure can
                    // be reported to the backend through StartStatus.
                    var loadingResult = SsdtLoader.Load(options);
                    if (!loadingResult.IsSuccessful)
                    {
                        backendModel.StartStatus(new RdSqlProjWorkerStartStatusFailure(loadingResult.FailureReason));

                        VoidShutdown();
                        return;
                    }
                    
                    var (connectedToFrontend, frontendModel) = ConnectToFrontend(frontendLifetime, loadingResult.ToolsInfo, backendModel, rawScheduler);
                    // The frontend model is stored before the check for the same reason as the
                    // backend model: a timed-out frontend lifetime still gets terminated.
                    frontend = frontendModel;
                    
                    if (!connectedToFrontend)
                    {
                        myLogger.Error("Connection to Rider Frontend timed-out");
                        backendModel.Ready(false);
                        
                        VoidShutdown();
                        return;
                    }
                    
                    // Each model is paired with the lifetime it was created under before the
                    // container receives both.
                    var rdModels = new RdModels(
                        new RdModel<SqlProjWorkerToFrontendModel>(frontendLifetime, frontendModel),
                        new RdModel<Models.SqlProjWorkerToBackendModel>(backendLifetime, backendModel)
                    );

                    container.Initialize(rdModels);

                    // Ready(true) is sent only after the container has been initialized with both
                    // models.
                    backendModel.Ready(true);
                    myLogger.Info("Sql Projects Worker is up and running");

                    myLogger.Info("Setting up process watchdog for parent = {0}...", options.ParentPid);
                    // The watchdog uses Lifetime.Eternal, so it is not bound to either model
                    // lifetime and keeps watching the parent after those lifetimes end.
                    ProcessWatchdog.StartWatchdogForPid(options.ParentPid, Lifetime.Eternal,
                        myProcessWatchdogGracefulTimeout, VoidShutdown);

                    // As a local function, VoidShutdown can be called from the earlier lines of
                    // the lambda. Each Terminate is posted through InvokeOrQueue on that model's
                    // own protocol scheduler, so teardown happens on the thread that owns the
                    // protocol. After a backend timeout only the backend lifetime is terminated,
                    // because frontend is still null at that point.
                    void VoidShutdown()
                    {
                        var backendModelProto = backend?.GetProtoOrThrow();
                        
                        backendModelProto?.Scheduler.InvokeOrQueue(() =>
                        {
                            backendModelLifetimeDefinition.Terminate();
                        });
                        
                        var frontendModelProto = frontend?.GetProtoOrThrow();
                        
                        frontendModelProto?.Scheduler.InvokeOrQueue(() =>
                        {
                            frontendModelLifetimeDefinition.Terminate();
                        });
                    }
                });
        }
        catch (Exception e)
        {
            // Any exception thrown during setup is logged here, and Start then returns normally
            // instead of rethrowing.
            myLogger.Error(e);
        }
    }

    /// <summary>
    /// Creates the client model, then pumps the given scheduler until Connected becomes true or 60
    /// seconds pass. The model is returned in both cases so the caller can still shut it down.
    /// </summary>
    private (bool connected, Models.SqlProjWorkerToBackendModel model) ConnectToBackend(SingleThreadScheduler scheduler,
        Lifetime lifetime, int port)
    {
        var backendModel = CreateBackendModel(scheduler, lifetime, port);
        var success = scheduler.PumpAndWaitFor(lifetime, myWaitForBackendConnectionTimeout,
            () => backendModel.Connected.Value);
        
        return (success, backendModel);
    }

    private (bool connected, SqlProjWorkerToFrontendModel model) ConnectToFrontend(Lifetime lifetime,
        RdSsdtToolsInfo toolsInfo, Models.SqlProjWorkerToBackendModel backendModel, SingleThreadScheduler backendScheduler)
    {
        // The frontend model lives on its own scheduler thread, behind a server wire whose port is
        // fixed once the model is created.
        var (frontendModel, port) = CreateFrontendModel(lifetime);
        var connectedToHost = false;

        // Connected changes arrive on the frontend scheduler thread. The handler ignores false
        // values, and returning true on the first true value ends the subscription.
        frontendModel.Connected.AdviseUntil(lifetime, connected =>
        {
            if (!connected)
            {
                return false;
            }

            // The flag is set through the backend scheduler's queue rather than directly, so it is
            // written on the same thread whose PumpAndWaitFor loop reads it.
            backendScheduler.Queue(() => connectedToHost = true);
            return true;
        });

        myLogger.Info($"Sending frontend port ({port}) to backend");
        // The success status carries the tools info and the server port, and it is sent before the
        // 60-second wait begins.
        backendModel.StartStatus(new RdSqlProjWorkerStartStatusSuccess(toolsInfo, port));
        
        bool success;
        // The performance cookie records in the log how long the wait for the frontend took.
        using (myLogger.PerformanceCookie("Wait until Rider Frontend is connected to us"))
        {
            success = backendScheduler.PumpAndWaitFor(lifetime, myWaitForFrontendConnectionTimeout,
                () => connectedToHost);
        }
        
        return (success, frontendModel);
    }

    /// <summary>
    /// Builds a protocol with client identities over a socket client wire to the given port. The
    /// model is bound to the scheduler that Start is pumping.
    /// </summary>
    private static Models.SqlProjWorkerToBackendModel CreateBackendModel(IScheduler scheduler, Lifetime lifetime, int port)
    {
        var wire = new SocketWire.Client(lifetime, scheduler, port);

        var protocol = new Protocol(
            "Sql Projects Worker to Rider Frontend",
            new Serializers(),
            new Identities(IdKind.Client),
            scheduler,
            wire,
            lifetime
        );

        return new Models.SqlProjWorkerToBackendModel(lifetime, protocol);
    }
    
    /// <summary>
    /// The server wire is created without an explicit port, and the port actually bound is read
    /// back through GetServerPort.
    /// </summary>
    private static (SqlProjWorkerToFrontendModel model, int port) CreateFrontendModel(Lifetime lifetime)
    {
        var rawScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Sql Projects Worker to Rider Frontend Scheduler");
        
        var wire = new SocketWire.Server(lifetime, rawScheduler);

        var protocol = new Protocol(
            "Sql Projects Worker to Rider Frontend",
            new Serializers(),
            new Identities(IdKind.Server),
            rawScheduler,
            wire,
            lifetime
        );

        // QueueAndWait runs the model construction and the port read on the new scheduler's thread
        // and blocks the caller until both finish.
        return rawScheduler.QueueAndWait(() => (new SqlProjWorkerToFrontendModel(lifetime, protocol), protocol.Wire.GetServerPort()), lifetime);
    }
}
