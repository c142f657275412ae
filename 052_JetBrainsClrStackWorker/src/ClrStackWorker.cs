/*
 * Serves stack-trace collection requests that arrive over an RD protocol connection, inside a
 * worker process. Run creates the worker, wires the model's CollectStackTraces handler and Close
 * signal, and then starts a watchdog on the parent process. Each request runs under both its own
 * lifetime and the worker's task lifetime, so ending the task lifetime refuses new requests and
 * cancels running ones. Every finished request bumps a shared counter, and a latest-value view of
 * that counter forces garbage collection about a second later. All shutdown paths end the task
 * lifetime and wait until it reports Terminated.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.ClrStackWorker;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.DataFlow.Concurrency;
using JetBrains.Util.Memory;

namespace JetBrains.ClrStack.Worker;

public class ClrStackWorker
{
    private readonly WorkerOptions myWorkerOptions;
    private readonly ILogger myLogger;
    private readonly LifetimeDefinition myTasksLifetimeDef;
    private Lifetime Lifetime => myTasksLifetimeDef.Lifetime;

    private ClrStackWorker(WorkerOptions workerOptions, ILogger logger)
    {
        myWorkerOptions = workerOptions;
        myLogger = logger;
        myTasksLifetimeDef = Lifetime.Define();
        // Termination waits without a timeout for code running under UsingExecuteIfAlive, so
        // TerminateLifetime blocks until in-flight collections leave their cookie scope.
        myTasksLifetimeDef.TerminationTimeoutKind = LifetimeTerminationTimeoutKind.WaitForeverAndReportNotification;
    }

    public static void Run(IProtocol protocol, WorkerOptions workerOptions, ILogger logger)
    {
        var worker = new ClrStackWorker(workerOptions, logger);
        worker.SetupModel(protocol);
        worker.SetupWatchdog();
    }

    private void SetupModel(IProtocol protocol)
    {
        var model = new ClrStackWorkerModel(protocol.Lifetime, protocol);

        var property = new MutableConcurrentProperty<long>(0L);
        // Only the latest counter value is viewed, so a burst of requests can end in a single
        // garbage collection rather than one per request.
        IConcurrentPropertyAsyncEx.ViewLatestAsync(property, protocol.Lifetime, protocol.Scheduler.AsTaskScheduler(), async (valueLifetime, _) =>
        {
            await Task.Delay(1.Seconds(), valueLifetime);
            MemoryUtil.CollectGarbageAggressively();
        }).NoAwait();

        model.CollectStackTraces.SetSync((collectStackTracesLifetime, collectStackTracesArgs) =>
        {
            // The cookie marks this call as executing under the worker lifetime; once that
            // lifetime is terminated, the request fails with cancellation instead of starting.
            using var definitionCookie = Lifetime.UsingExecuteIfAlive();
            if (!definitionCookie.Succeed)
                throw new OperationCanceledException(Lifetime);

            // Either the client cancelling the request or the worker shutting down ends the
            // collection.
            var lifetime = collectStackTracesLifetime.Intersect(Lifetime);
            var arguments = ExecuteOptions.FromArgs(collectStackTracesArgs);

            var sw = LocalStopwatch.StartNew();
            myLogger.Info($"Collect stack traces for: {arguments}");
            try
            {
                var result = StackTracesCollector.CollectStackTracesSync(lifetime, arguments, true);
                // A result that carries an error message is still returned to the caller rather
                // than thrown, so the client sees the message.
                if (result.ErrorMessage != null)
                {
                    if (result.ErrorMessage == "Timeout")
                        myLogger.Warn($"Failed to collect stack dumps for {arguments.Pid} in {arguments.TimeoutMs} ms.");
                    else
                        myLogger.Error($"Failed to collect stack dumps for {arguments.Pid}. Error: ${result.ErrorMessage}");
                }
                else
                {
                    myLogger.Info($"Stack trace collction finished in {sw.ElapsedMilliseconds} ms. {result.Threads.Count} potentially useful threads, {result.NumberOfThreadsWithDamagedFramePointers} threads with damaged frame pointer, {result.NumberOfThreadsWithoutFrames} threads without frames, {result.NumberOrWellKnownThreads} well known threads");
                }

                return result;
            }
            catch (Exception e)
            {
                // When the request lifetime has already ended, this throws a cancellation instead,
                // and the error log below is skipped.
                collectStackTracesLifetime.ThrowIfNotAlive();
                myLogger.Error(e, "Failed to collect stack traces");
                throw;
            }
            finally
            {
                // Runs on success, error and cancellation alike, so every request that got past
                // the cookie check bumps the counter.
                property.Update(x => x + 1L);
            }
        });

        // Advised on the worker lifetime, so a Close that arrives after termination is ignored.
        model.Close.Advise(Lifetime, _ => ShutdownProcess());

        myLogger.Info("Subscriptions are ready.");
    }

    private void SetupWatchdog()
    {
        // The watchdog tracks ParentPid and calls KillCurrentProcess when that process is gone.
        var watchdogOptions = new ProcessWatchdog.Options(myWorkerOptions.ParentPid, Lifetime)
        {
            KillCurrentProcess = () =>
            {
                myLogger.Info("Parent process is not alive. Prepare to kill current this process.");
                ShutdownProcess();
            }
        };

        ProcessWatchdog.StartWatchdogForPid(watchdogOptions);

        // Logs the exception and ends the task lifetime, but does not exit the process itself.
        AppDomain.CurrentDomain.UnhandledException += (_, e) =>
        {
            myLogger.Error((Exception)e.ExceptionObject);
            TerminateLifetime();
        };
    }

    private void ShutdownProcess()
    {
        TerminateLifetime();
        // Exit code is 1 if the definition still reports executing work, else 0.
        Environment.Exit(myTasksLifetimeDef.ExecutingCount != 0 ? 1 : 0);
    }

    private void TerminateLifetime()
    {
        myLogger.Info($"Terminate {nameof(myTasksLifetimeDef)}");
        myTasksLifetimeDef.Terminate();
        // Busy-waits until the lifetime status reaches Terminated.
        SpinWait.SpinUntil(() => myTasksLifetimeDef.Status == LifetimeStatus.Terminated);
        myLogger.Info($"{nameof(myTasksLifetimeDef)} terminated");
    }
}
