/*
 * Routes dotTrace SDK snapshot queries from the solution model to a separate daemon process,
 * starting that process on first use and again after it dies. The constructor binds five model
 * calls to handlers that record usage and then call Forward. Forward gets a live connection from
 * EnsureConnectedAsync, turns the snapshot path into an inter-process handle, then starts the
 * matching protocol call and awaits its result. The cached connection is shared state: it is read
 * without a lock on the fast path, rebuilt under a one-slot semaphore, and cleared when its
 * lifetime ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.AvaloniaExternal.Backend;
using JetBrains.Application.Parts;
using JetBrains.Application.ProcessRunner;
using JetBrains.Application.Processes;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Shell.RemoteHandlerProvider;
using JetBrains.dotTrace.SdkDaemon.Protocol;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Platform.RdFramework.ExternalProcess;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI.Daemon;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public sealed class DotTraceSdkDaemonConnectionFactory
{
    private readonly ILogger myLogger = Logger.GetLogger<DotTraceSdkDaemonConnectionFactory>();
    private readonly Lifetime mySolutionLifetime;
    private readonly IShellLocks myShellLocks;
    private readonly ISolutionProcessStartInfoPatcher myProcessStartInfoPatcher;
    private readonly IExternalProcessEnvironmentMutator myEnvMutator;
    private readonly IInternalProcessesRegistry myProcessesRegistry;
    private readonly IRemoteHandlerProvider myHandlerProvider;
    /// <summary>
    /// One slot, so only one caller at a time can spawn a daemon; the others wait and then reuse
    /// the connection it published.
    /// </summary>
    private readonly SemaphoreSlim mySpawnGate = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Volatile so the unlocked read in EnsureConnectedAsync sees a connection published under the
    /// gate, or the null written by the termination callback; null means no daemon has been spawned
    /// yet or the last one has ended.
    /// </summary>
    private volatile DotTraceSdkDaemonConnection myConnection;

    public DotTraceSdkDaemonConnectionFactory(
        Lifetime solutionLifetime,
        IShellLocks shellLocks,
        ISolutionProcessStartInfoPatcher processStartInfoPatcher,
        IExternalProcessEnvironmentMutator envMutator,
        IInternalProcessesRegistry processesRegistry,
        SolutionModel solutionModel,
        ISolution solution,
        DotTraceSdkDaemonUsagesCollector usagesCollector,
        IRemoteHandlerProvider handlerProvider)
    {
        mySolutionLifetime = solutionLifetime;
        myShellLocks = shellLocks;
        myProcessStartInfoPatcher = processStartInfoPatcher;
        myEnvMutator = envMutator;
        myProcessesRegistry = processesRegistry;
        myHandlerProvider = handlerProvider;

        // Ties the semaphore's disposal to the solution lifetime.
        mySolutionLifetime.OnTermination(mySpawnGate);

        var model = solutionModel.GetCurrentSolution().GetDotTraceSdkModel();
        // The handler's lifetime lt is used both for the wait on the spawn gate and for starting
        // the protocol call, so the daemon-side call is bound to the caller's request.
        model.GetSnapshotInfo.SetAsync((lt, args) =>
        {
            usagesCollector.LogGetSnapshotInfoCalled(solution, args);
            return Forward(lt, "GetSnapshotInfo", args.SnapshotPath, (conn, handle) =>
                conn.ProtocolModel.GetSnapshotInfo.Start(lt, new SnapshotCallArgs<DotTraceSdkInfoArgs>(args, handle)));
        });
        model.GetSnapshotFilters.SetAsync((lt, args) =>
        {
            usagesCollector.LogGetSnapshotFiltersCalled(solution, args);
            return Forward(lt, "GetSnapshotFilters", args.SnapshotPath, (conn, handle) =>
                conn.ProtocolModel.GetSnapshotFilters.Start(lt, new SnapshotCallArgs<DotTraceSdkFiltersArgs>(args, handle)));
        });
        model.GetCallTree.SetAsync((lt, args) =>
        {
            usagesCollector.LogGetCallTreeCalled(solution, args);
            return Forward(lt, "GetCallTree", args.SnapshotPath, (conn, handle) =>
                conn.ProtocolModel.GetCallTree.Start(lt, new SnapshotCallArgs<DotTraceSdkTreeArgs>(args, handle)));
        });
        model.GetTimeline.SetAsync((lt, args) =>
        {
            usagesCollector.LogGetTimelineCalled(solution, args);
            return Forward(lt, "GetTimeline", args.SnapshotPath, (conn, handle) =>
                conn.ProtocolModel.GetTimeline.Start(lt, new SnapshotCallArgs<DotTraceSdkTimelineArgs>(args, handle)));
        });
        model.GetTimelineEvents.SetAsync((lt, args) =>
        {
            usagesCollector.LogGetTimelineEventsCalled(solution, args);
            return Forward(lt, "GetTimelineEvents", args.SnapshotPath, (conn, handle) =>
                conn.ProtocolModel.GetTimelineEvents.Start(lt, new SnapshotCallArgs<DotTraceSdkEventsArgs>(args, handle)));
        });
    }

    [ItemNotNull]
    private async Task<DotTraceSdkDaemonConnection> EnsureConnectedAsync(Lifetime lifetime)
    {
        // Fast path: a live cached connection is returned without touching the semaphore.
        var current = myConnection;
        if (current != null && current.IsAlive)
            return current;

        // If the request lifetime ends during the wait, the wait is abandoned and the exception
        // reaches the catch in Forward.
        await mySpawnGate.WaitAsync(lifetime).ConfigureAwait(false);
        try
        {
            // Checks again after acquiring the gate, because another caller may have spawned a
            // daemon while this one waited; without this check two daemons could start.
            current = myConnection;
            if (current != null && current.IsAlive)
                return current;

            var connection = SpawnDaemon();
            // CompareExchange clears the cache only while it still holds this connection, so a
            // late termination of an old connection cannot wipe out a newer one.
            connection.Lifetime.OnTermination(() =>
            {
                // Drop the cache so the next call respawns automatically.
                Interlocked.CompareExchange(ref myConnection, null, connection);
                myLogger.Info($"dotTrace SDK daemon connection {connection.ProcessId} terminated; will respawn on next request");
            });

            myConnection = connection;
            return connection;
        }
        finally
        {
            // Released in finally, including when SpawnDaemon throws, so a later request can retry
            // the spawn.
            mySpawnGate.Release();
        }
    }

    /// <summary>
    /// Generic RD-forwarding wrapper.
    /// </summary>
    private async Task<DotTraceSdkResult> Forward(
        Lifetime lifetime,
        string command,
        string snapshotPath,
        Func<DotTraceSdkDaemonConnection, InterProcessHandle, IRdTask<DotTraceSdkResult>> invoke)
    {
        // Every failure becomes an unsuccessful result with an empty payload instead of a faulted
        // task. For example, a failed spawn during GetCallTree returns the message "dotTrace SDK
        // 'GetCallTree' failed: dotTrace SDK daemon failed to start".
        try
        {
            var connection = await EnsureConnectedAsync(lifetime).ConfigureAwait(false);
            // The handle is resolved only after a connection exists, and resolution never throws;
            // an invalid handle is still passed to the daemon.
            var remote = await ResolveRemoteHandle(snapshotPath).ConfigureAwait(false);
            return await invoke(connection, remote).AsTask().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            myLogger.Error(ex, $"dotTrace SDK '{command}' forwarding to daemon failed");
            return new DotTraceSdkResult(false, "", $"dotTrace SDK '{command}' failed: {ex.Message}");
        }
    }

    // Turns a snapshot path into the wire handle the daemon can resolve.
    private async Task<InterProcessHandle> ResolveRemoteHandle(string snapshotPath)
    {
        // A null or empty path skips the provider. Resolution errors are logged as warnings and
        // also give Invalid, so the request still goes ahead.
        if (string.IsNullOrEmpty(snapshotPath))
            return InterProcessHandle.Invalid;

        try
        {
            return await myHandlerProvider.TryGetRemoteHandle(FileSystemPath.Parse(snapshotPath)).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            myLogger.Warn(ex, $"dotTrace SDK: failed to resolve remote handle for '{snapshotPath}'");
            return InterProcessHandle.Invalid;
        }
    }

    private DotTraceSdkDaemonConnection SpawnDaemon()
    {
        // The process is bound to the solution lifetime rather than to a request lifetime, so a
        // single daemon serves many requests.
        var process = new DotTraceSdkDaemonExternalProcess(mySolutionLifetime, myShellLocks, myProcessStartInfoPatcher, myEnvMutator);

        myLogger.Info("Spawning dotTrace SDK daemon");
        if (!process.LogFilePath.IsEmpty)
            myLogger.Info($"dotTrace SDK daemon log file: {process.LogFilePath}");

        DotTraceSdkDaemonConnection connection;
        try
        {
            connection = process.Run();
        }
        catch (ProtocolConnectionException ex)
        {
            // The captured startup output is logged, then the error is wrapped for Forward to
            // report. Exceptions of other types propagate unwrapped.
            var output = ex.StartupOutputWriter.GetContent();
            myLogger.Error(ex, $"dotTrace SDK daemon failed to start. Captured stdout/stderr:\\n{output.TrimEnd()}\\nDaemon log: {process.LogFilePath}");
            throw new InvalidOperationException("dotTrace SDK daemon failed to start", ex);
        }

        // The process is registered only when a positive process id was obtained. Registration may
        // be queued, so TryExecute skips it if the connection has already ended by the time it
        // runs.
        if (connection.ProcessId > 0)
        {
            // Tie the process registration to the connection's lifetime,
            // so a recycled (crashed) daemon doesn't keep a stale process record.
            myShellLocks.ExecuteOrQueueEx(connection.Lifetime, "DotTraceSdkDaemonConnectionFactory.RegisterProcess", () =>
            {
                connection.Lifetime.TryExecute(() =>
                {
                    // The registry entry shares the connection's lifetime, so it ends together
                    // with the connection.
                    myProcessesRegistry.RegisterProcess("dotTrace SDK Daemon", connection.ProcessId, true, connection.Lifetime);
                });
            });
        }

        myLogger.Info($"dotTrace SDK daemon connected (pid {connection.ProcessId})");
        return connection;
    }
}
