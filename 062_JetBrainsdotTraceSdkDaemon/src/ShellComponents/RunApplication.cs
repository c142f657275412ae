/*
 * Runs the daemon as a client of a parent process. It parses the port and parent PID, ties a
 * nested lifetime to the parent's life, to an idle timeout and to an explicit shutdown request,
 * and then connects an Rd protocol over a socket to that port. Each of the five snapshot RPCs
 * first checks a confirmation stamp, then borrows a profile session from a shared SnapshotCache,
 * runs the matching SnapshotCommandService call and wraps the outcome in a DotTraceSdkResult. The
 * method then blocks until the lifetime ends and returns 0.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Environment;
using JetBrains.Application.Hosting;
using JetBrains.Application.License2.NewLicenses;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Security;
using JetBrains.Diagnostics;
using JetBrains.dotTrace.SdkDaemon.Components;
using JetBrains.dotTrace.SdkDaemon.Protocol;
using JetBrains.DotTrace.Sdk;
using JetBrains.DotTrace.Sdk.SnapshotProcessing;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.CommandLineMapper.CLI;

namespace JetBrains.dotTrace.SdkDaemon.ShellComponents
{
    [JetBrains.Annotations.UsedImplicitly]
    internal sealed class RunApplication
    {
        [PublicStaticIntMain]
        public static int Main([NotNull] Lifetime lifetime, [NotNull] IProductCommandLine commandLine,
                               [NotNull] ILogger logger, [NotNull] JetBrains.DotTrace.Sdk.DotTrace dotTrace,
                               [NotNull] SnapshotCommandService commandService, [NotNull] UserLicenseService userLicenseService)
        {
            try
            {
                // A parse failure returns ExitCode.Failure before any socket, watchdog or cache is
                // created; TryParseArgs has already logged the reason.
                if (!TryParseArgs(commandLine, logger, out var port, out var parentPid, out var idleSeconds))
                    return ExitCode.Failure;

                logger.Info($"dotTrace SDK Daemon: connecting to port {port}, parent PID {parentPid}");

                // The nested definition gives the watchdog, idle service and shutdown signal one
                // shared thing to terminate. Ending it also ends the wire, protocol and cache,
                // which are all bound to daemonLifetime.
                var lifetimeDef = lifetime.CreateNested();
                var daemonLifetime = lifetimeDef.Lifetime;

                ProcessWatchdog.StartWatchdogForPid(parentPid, () =>
                {
                    logger.Info($"Parent process {parentPid} terminated — shutting down daemon");
                    lifetimeDef.Terminate();
                });

                // Decide once at start whether the parent process is trusted, then use the verdict
                // in the per-call confirmationStamp check below.
                var channelTrusted      = ParentTrustVerifier.IsParentTrusted(logger);
                var stampValidator      = new ConfirmationStampValidator(userLicenseService, "DPN", logger);

                var cache = new SnapshotCache(daemonLifetime, dotTrace, logger);

                // A null idleSeconds, which means absent or invalid on the command line, lets
                // ResolveIdleTimeout choose the default.
                var idleTimeout = IdleShutdownService.ResolveIdleTimeout(idleSeconds);
                IdleShutdownService.Start(daemonLifetime, lifetimeDef, cache, idleTimeout, logger);

                // The wire, protocol and RPC handlers all run on the current dispatcher, which is
                // the same one RunOrSleep pumps below.
                var scheduler = JetDispatcher.CurrentDispatcher.AsTaskScheduler;

                var serializers = new ReflectionSerializersFacade();
                DotTraceSdkDaemonProtocolSerializers.RegisterSerializers(serializers.Serializers);

                // The daemon connects as a client to the given port, and SequentialIdentities uses
                // client-kind IDs to match.
                var wire = new SocketWire.Client(daemonLifetime, scheduler, port, "DotTraceSdkDaemonClient");
                var protocol = new JetBrains.Rd.Impl.Protocol("DotTraceSdkDaemon", serializers.Serializers, new SequentialIdentities(IdKind.Client),
                                            scheduler, wire, daemonLifetime);

                var model = serializers.InitBind<DotTraceSdkDaemonModel>(new DotTraceSdkDaemonModel(), daemonLifetime, protocol);

                // A rejected stamp returns a failed result straight away, without touching the
                // cache or the snapshot, so an unverified call never loads a profile.
                System.Threading.Tasks.Task<DotTraceSdkResult> ExecuteVerified(string confirmationStamp, string snapshotPath,
                    InterProcessHandle handle, string command, Func<IProfile, System.Threading.Tasks.Task<string>> run)
                {
                    if (!stampValidator.IsValid(confirmationStamp, channelTrusted))
                    {
                        logger.Warn($"dotTrace SDK Daemon: '{command}' rejected — confirmationStamp verification failed");
                        return System.Threading.Tasks.Task.FromResult(
                            new DotTraceSdkResult(false, "", command + " rejected: confirmationStamp verification failed"));
                    }
                    return Execute(cache, snapshotPath, handle, command, logger, run);
                }

                // Every handler follows the same pattern: stamp, snapshot path and handle from the
                // request, a command name used only in log and error text, and the service call to
                // run on the acquired profile.
                model.GetSnapshotInfo.SetAsync((lt, w) =>
                    ExecuteVerified(w.Args.ConfirmationStamp, w.Args.SnapshotPath, w.Handle, "getSnapshotInfo",
                        profile => commandService.RunInfoAsync(profile, w.Args.ToSdk(), logger)));

                model.GetSnapshotFilters.SetAsync((lt, w) =>
                    ExecuteVerified(w.Args.ConfirmationStamp, w.Args.SnapshotPath, w.Handle, "getSnapshotFilters",
                        profile => commandService.RunFiltersAsync(profile, w.Args.ToSdk(), logger)));

                model.GetCallTree.SetAsync((lt, w) =>
                    ExecuteVerified(w.Args.ConfirmationStamp, w.Args.SnapshotPath, w.Handle, "getCallTree",
                        profile => commandService.RunTreeAsync(profile, w.Args.ToSdk(), logger)));

                model.GetTimeline.SetAsync((lt, w) =>
                    ExecuteVerified(w.Args.ConfirmationStamp, w.Args.SnapshotPath, w.Handle, "getTimeline",
                        profile => commandService.RunTimelineAsync(profile, w.Args.ToSdk(), logger)));

                model.GetTimelineEvents.SetAsync((lt, w) =>
                    ExecuteVerified(w.Args.ConfirmationStamp, w.Args.SnapshotPath, w.Handle, "getTimelineEvents",
                        profile => commandService.RunEventsAsync(profile, w.Args.ToSdk(), logger)));

                // The shutdown request ends the same lifetime as the watchdog and the idle
                // timeout, so all three paths leave through the same RunOrSleep return.
                model.RequestShutdown.Advise(daemonLifetime, _ =>
                {
                    logger.Info("Received RequestShutdown signal — terminating daemon");
                    lifetimeDef.Terminate();
                });

                logger.Info("dotTrace SDK Daemon: protocol bound, ready to serve");

                // Block until the daemon lifetime is terminated.
                JetDispatcher.RunOrSleep(() => daemonLifetime.IsAlive, TimeSpan.MaxValue);

                // Reaching this line means the lifetime was terminated normally, so the exit code
                // is 0 rather than ExitCode.Failure.
                logger.Info("dotTrace SDK Daemon exiting cleanly");
                return 0;
            }
            catch (Exception exception)
            {
                // Any exception thrown while setting up or while waiting ends up here and turns
                // into ExitCode.Failure instead of an unhandled crash.
                logger.Error(exception, "dotTrace SDK Daemon: fatal error during startup");
                return ExitCode.Failure;
            }
        }

        /// <summary>
        /// Runs one command on a cached profile and never throws. Success yields (true, text,
        /// null), and any failure yields (false, "", "&lt;command&gt; failed: &lt;message&gt;"), so
        /// the RPC caller always receives a result object.
        /// </summary>
        private static async System.Threading.Tasks.Task<DotTraceSdkResult> Execute(
            SnapshotCache cache, string snapshotPath, InterProcessHandle handle, string command,
            ILogger logger, Func<IProfile, System.Threading.Tasks.Task<string>> run)
        {
            try
            {
                ProfileSession session = await cache.AcquireAsync(snapshotPath, handle).ConfigureAwait(false);
                // Disposing the session releases it back to the cache when the command finishes or
                // fails.
                using (session)
                {
                    var result = await run(session.Profile).ConfigureAwait(false);
                    // A null result from the command becomes an empty string, so a successful
                    // result always carries non-null text.
                    return new DotTraceSdkResult(true, result ?? string.Empty, null);
                }
            }
            catch (Exception exception)
            {
                logger.Error(exception, $"dotTrace SDK Daemon: '{command}' failed for '{snapshotPath}'");
                // This catch also covers failures in AcquireAsync, such as a snapshot that cannot
                // be opened, not only failures in the command itself.
                return new DotTraceSdkResult(false, "", $"{command} failed: {exception.Message}");
            }
        }

        private static bool TryParseArgs([NotNull] IProductCommandLine commandLine, [NotNull] ILogger logger, out int port, out int parentPid,
                                         out int? idleSeconds)
        {
            // The defaults are needed because an empty value returns early, before TryParse has
            // assigned the out parameters.
            port = 0;
            parentPid = 0;
            idleSeconds = null;

            // Port and parent-pid are required; `--idle-seconds` is optional and an invalid value
            // falls back to the default idle timeout.
            var portRaw = commandLine.TryGetKeyValue("port", false);
            // For example, "--port=0", "--port=-1" and "--port=abc" all fail here, while
            // "--port=5000" gives port 5000.
            if (string.IsNullOrEmpty(portRaw) || !int.TryParse(portRaw, out port) || port <= 0)
            {
                logger.Error("dotTrace SDK Daemon requires --port=<int> argument with a positive port number");
                return false;
            }

            var pidRaw = commandLine.TryGetKeyValue("parent-pid", false);
            if (string.IsNullOrEmpty(pidRaw) || !int.TryParse(pidRaw, out parentPid) || parentPid <= 0)
            {
                logger.Error("dotTrace SDK Daemon requires --parent-pid=<int> argument with a positive PID");
                return false;
            }

            var idleRaw = commandLine.TryGetKeyValue("idle-seconds", false);
            if (!string.IsNullOrEmpty(idleRaw))
            {
                // "--idle-seconds=30" gives 30. "--idle-seconds=0" or "--idle-seconds=x" logs a
                // warning and leaves null, and parsing still succeeds.
                if (int.TryParse(idleRaw, out var seconds) && seconds > 0)
                    idleSeconds = seconds;
                else
                    logger.Warn("dotTrace SDK Daemon ignoring invalid --idle-seconds value '{0}' (using default)", idleRaw ?? string.Empty);
            }

            return true;
        }
    }
}
