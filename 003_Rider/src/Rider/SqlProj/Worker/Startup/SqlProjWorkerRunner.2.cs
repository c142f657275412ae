/*
 * Starts the worker as a link between two peers over Rd protocols. Start pumps a single-thread
 * scheduler on the calling thread and connects as a client to the frontend port. It then opens a
 * server wire on its own scheduler thread, sends that server port to the frontend and waits for
 * the backend to connect. Each wait has a 60-second limit, and a timeout terminates the lifetimes.
 * After both connections succeed, the models go to the component container, and a watchdog on the
 * parent pid triggers the same termination.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using static JetBrains.Rd.Impl.SocketWire;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.DI;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Startup.CommandLine;

namespace Rider.Sqlproj.Worker.Startup;

internal class SqlProjWorkerRunner
{
    /// <summary>
    /// The calling thread pumps the scheduler until the connection flag turns true or this span
    /// passes; on expiry the worker terminates.
    /// </summary>
    private readonly TimeSpan _waitForFrontendConnectionTimeout = TimeSpan.FromSeconds(60);
    private readonly TimeSpan _waitForBackendConnectionTimeout = TimeSpan.FromSeconds(60);

    /// <summary>
    /// Passed to the parent-process watchdog as its graceful timeout.
    /// </summary>
    private readonly TimeSpan _processWatchdogGracefulTimeout = TimeSpan.FromSeconds(5);

    private readonly ILog _logger = Log.GetLog<SqlProjWorkerRunner>();
    public void Start(SqlProjWorkerOptions options)
    {
        try
        {
            _logger.Info($"Sql Projects Worker process with Id = {Environment.ProcessId}");

            // The scheduler loop and the frontend connection run under backendLifetime.
            // ConnectToBackend and the frontend RdModel wrapper get frontendLifetime.
            var frontendModelLifetimeDefinition = Lifetime.Define();
            var frontendLifetime = frontendModelLifetimeDefinition.Lifetime;
            var backendModelLifetimeDefinition = Lifetime.Define();
            var backendLifetime = backendModelLifetimeDefinition.Lifetime;

            // Each stays null until its connection step has created the model.
            SqlProjWorkerToBackendModel? backend = null;
            SqlProjWorkerToFrontendModel? frontend = null;
            // Disposed when the try block is left, after the scheduler callback below returns.
            using var container = new SqlProjWorkerComponentContainer();


            SingleThreadScheduler.RunInCurrentStackframe(backendLifetime, "Sql Projects Worker to Rider Frontend Scheduler", rawScheduler =>
            {
                var (connectedToFrontend, frontendModel) = ConnectToFrontend(rawScheduler, backendLifetime, options.FrontendPort);
                // Stored before the timeout check, so Terminate can still reach the frontend
                // model's scheduler after a failed connection.
                frontend = frontendModel;

                if (!connectedToFrontend)
                {
                    _logger.Error("Connection to Rider Frontend timed-out");
                    Terminate();
                    return;
                }

                var (connectedToBackend, backendModel) = ConnectToBackend(frontendLifetime, frontendModel, rawScheduler);
                backend = backendModel;

                if (!connectedToBackend)
                {
                    _logger.Error("Connection to Rider Backend timed-out");
                    Terminate();
                    return;
                }

                // The container is initialized only after both connections have succeeded, with
                // each model paired with a lifetime.
                var rdModels = new RdModels(new RdModel<SqlProjWorkerToFrontendModel>(frontendLifetime, frontendModel), new RdModel<SqlProjWorkerToBackendModel>(backendLifetime, backendModel));
                container.Initialize(rdModels);

                _logger.Info("Sql Projects Worker is up and running");

                _logger.Info($"Setting up process watchdog for parent = {options.ParentPid}...");
                // Lifetime.Eternal keeps the watchdog independent of the worker's own lifetimes;
                // it calls Terminate for the parent pid.
                ProcessWatchdog.StartWatchdogForPid(options.ParentPid, Lifetime.Eternal, _processWatchdogGracefulTimeout, Terminate);

                // Captures the outer variables, so it sees models assigned later. A frontend model
                // that is still null is skipped; without a backend model the backend lifetime is
                // terminated directly. Otherwise each termination is queued onto that model's own
                // scheduler, so it also works when called from another thread.
                void Terminate()
                {
                    if (backend != null)
                        backend.GetProtoOrThrow().Scheduler.InvokeOrQueue(() => backendModelLifetimeDefinition.Terminate());
                    else
                        backendModelLifetimeDefinition.Terminate();
                    frontend?.GetProtoOrThrow().Scheduler.InvokeOrQueue(() => frontendModelLifetimeDefinition.Terminate());
                }
            });
        } 
        catch (Exception e)
        {
            // Exceptions are logged and swallowed here, so the rethrow in Main never sees failures
            // from inside Start.
            _logger.Error(e);
        }
    }


    (bool connected, SqlProjWorkerToFrontendModel frontendModel) ConnectToFrontend(SingleThreadScheduler scheduler, Lifetime lifetime, int port)
    {
        // Returns the model even on timeout, so the caller can still terminate its lifetime
        // through its scheduler.
        var frontendModel = CreateFrontendModel(scheduler, lifetime, port);
        
        var connectedToFrontend = scheduler.PumpAndWaitFor(lifetime, _waitForFrontendConnectionTimeout, 
            () => frontendModel.Connected.Value);

        return (connectedToFrontend, frontendModel);
    }

    (bool connected, SqlProjWorkerToBackendModel backendModel) ConnectToBackend(Lifetime lifetime, SqlProjWorkerToFrontendModel frontendModel, SingleThreadScheduler frontendScheduler)
    {
        // The backend side is a server, and the port it listens on is only known after the model
        // is created.
        var (backendModel, backendPort) = CreateBackendModel(lifetime);

        var connectedToHost = false;

        // The handler runs for the backend protocol. The flag is set through the frontend
        // scheduler's queue, so the pumping predicate reads it on its own thread. Returning true
        // ends the subscription after the first connected value.
        backendModel.Connected.AdviseUntil(lifetime, connected =>
        {
            if (!connected)
                return false;

            frontendScheduler.Queue(() => { connectedToHost = true; });
            return true;
        });

        _logger.Info($"Sending backend port ({backendPort}) to frontend");
        // Sends the server port to the frontend in the start status.
        frontendModel.StartStatus(new RdSqlProjWorkerStartStatusSuccess(backendPort));

        // Pumping lets the queued flag update run; the predicate then sees true.
        var connectedToBackend = frontendScheduler.PumpAndWaitFor(lifetime, _waitForBackendConnectionTimeout, 
            () => connectedToHost);

        return (connectedToBackend, backendModel);
    }

    private static SqlProjWorkerToFrontendModel CreateFrontendModel(IScheduler scheduler, Lifetime lifetime, int port)
    {
        var clientWire = new Client(lifetime, scheduler, port);
        // Client identities here and server identities on the backend side, matching which end
        // opened each wire.
        var protocol = new Protocol("Sql Projects Worker to Rider Frontend", new Serializers(), new Identities(IdKind.Client), scheduler, clientWire, lifetime);

        var frontend = new SqlProjWorkerToFrontendModel(lifetime, protocol);
        return frontend;
    }

    private static (SqlProjWorkerToBackendModel, int backendPort) CreateBackendModel(Lifetime lifetime)
    {

        // Runs the backend protocol on its own thread, apart from the frontend scheduler pumped by
        // the calling thread.
        var backendScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Sql Projects Worker to Rider Backend Scheduler");
        // No port is given here; the bound port is read from the wire afterwards.
        var serverWire = new Server(lifetime, backendScheduler);
        var protocol = new Protocol("Sql Projects Worker to Backend", new Serializers(), new Identities(IdKind.Server), backendScheduler, serverWire, lifetime);

        // Model creation and the port lookup run on the backend scheduler thread while the caller
        // blocks for the result.
        return backendScheduler.QueueAndWait(() =>
        {
            var backend = new SqlProjWorkerToBackendModel(lifetime, protocol);
            var port = protocol.Wire.GetServerPort();
            return (backend, port);

        }, lifetime);
    }
}
