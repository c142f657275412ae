/*
 * Keeps a pool of test runner agents started ahead of time, so that Cover and ContinuousTesting
 * runs can take an agent that is already running instead of waiting for a new process. Allocate
 * finds an entry by a comparable ProcessStartInfo, takes it out of the pool and awaits its start
 * task, then starts a replacement agent with the same start info for a later launch. Entries live
 * in a dictionary keyed by generated ids, mirrored into a start-info-to-ids map, and every change
 * to the dictionary happens under a lock on it. Changes to settings, filters, project references
 * or the parallel-run limit drop some or all entries, and removed agents are shut down outside the
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.changes;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections;
using JetBrains.Common.UnitTesting.HostController;
using JetBrains.dotCover.Ide.Core.Filtering.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.HostProvider;
using JetBrains.dotCover.Interactive.Core.Settings.Model.Interface;
using JetBrains.dotCover.Shared.Tasks;
using JetBrains.dotCover.Workspace;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProfilingInstance;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework.Common.Exceptions;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner;
using JetBrains.MelbeTra.UnitTestFramework.Execution.TestRunner.Activation;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.PreloadedTestRunners
{
    [SolutionComponent]
    internal class PreloadedTestRunnerAgentPool : ITestRunnerAgentPool, IHideImplementation<AdHocTestRunnerAgentPool>
    {
        private readonly Lifetime myLifetime;
        private readonly ITestRunnerAgentInvoker myAgentInvoker;
        private readonly IUnitTestingSettings myUnitTestingSettings;
        private readonly IThreading myThreading;
        private readonly ILogger myLogger;

        /// <summary>
        /// Live value of the "use preloaded coverage task runners" setting; CanUsePooledAgent reads
        /// it on each allocation, and switching it to false empties the pool.
        /// </summary>
        private readonly IProperty<bool> myUsePreloadedTestRunners;

        /// <summary>
        /// Pooled agents keyed by a fresh Guid string; lock on this object for every read and
        /// write, since allocation, continuations, settings callbacks and wrapper shutdowns can
        /// reach it concurrently.
        /// </summary>
        [NotNull] private readonly IDictionaryEvents<string, PoolEntry> myPool;
        /// <summary>
        /// Secondary index from start info to pool ids, kept in step with myPool only by the
        /// AddRemove subscription in the constructor; it is never written directly.
        /// </summary>
        [NotNull] private readonly OneToListMap<ProcessStartInfo, string> myStartInfoToPoolEntryIdsMap;

        /// <summary>
        /// Wires the pool's own bookkeeping first (index upkeep and per-entry watchers), then
        /// subscribes the events that shrink or empty the pool, all bound to the component
        /// lifetime.
        /// </summary>
        public PreloadedTestRunnerAgentPool([NotNull] Lifetime lifetime,
            [NotNull] ISolution solution,
            [NotNull] ITestRunnerAgentInvoker agentInvoker,
            [NotNull] ISettingsStore settingsStore,
            [NotNull] IUnitTestingFiltersProvider unitTestingFiltersProvider,
            [NotNull] IUnitTestingSettings unitTestingSettings,
            [NotNull] ChangeManager changeManager,
            [NotNull] IThreading threading,
            [NotNull] ILogger logger)
        {
            myLifetime = lifetime;
            myAgentInvoker = agentInvoker;
            myUnitTestingSettings = unitTestingSettings;
            myThreading = threading;
            myLogger = logger;

            // The settings binding is application-wide, so the two settings watched here are read
            // from that scope rather than from solution-level layers.
            var contextBoundSettingsStore = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
            myUsePreloadedTestRunners = contextBoundSettingsStore.GetValueProperty(lifetime, (GeneralSettingsKey s) => s.UsePreloadedCoverageTaskRunners);

            myPool = new DictionaryEvents<string, PoolEntry>(nameof(PreloadedTestRunnerAgentPool) + ".Pool", myLogger) {SuppressItemErrors = true};
            myStartInfoToPoolEntryIdsMap = new OneToListMap<ProcessStartInfo, string>(ProcessStartInfoEqualityComparer.Instance);

            // Keeps the start-info index consistent: each add or remove on myPool is repeated on
            // the index with the same id, so Allocate can find candidates without scanning the
            // whole pool.
            myPool.AddRemove.Advise(lifetime, args =>
            {
                var (poolEntryId, poolEntry) = args.Value;
                if (args.IsAdding)
                {
                    myStartInfoToPoolEntryIdsMap.Add(poolEntry.StartInfo, poolEntryId);
                    return;
                }

                if (args.IsRemoving) myStartInfoToPoolEntryIdsMap.Remove(poolEntry.StartInfo, poolEntryId);
            });
            // For each entry, watches its start task for as long as the entry stays in the pool;
            // the entry lifetime ends when the entry is removed, which also cancels the
            // continuation and detaches the exit handler.
            myPool.View(lifetime, (poolEntryLifetime, keyValuePair) =>
            {
                var (poolEntryId, poolEntry) = keyValuePair;

                poolEntry.StartAgentTask.ContinueWith(task =>
                {
                    // A faulted or cancelled start leaves nothing usable, so the entry is dropped
                    // to keep Allocate from handing out a failed task.
                    if (task.Status != TaskStatus.RanToCompletion)
                    {
                        lock (myPool) myPool.Remove(poolEntryId);
                        return;
                    }

                    // Only agents whose process runs under the profiler get an exit watcher; other
                    // agents remain until an explicit clear, trim or removal.
                    if (!(task.Result.Process is IPreparedProcessUnderProfiler processUnderProfiler)) return;

                    // Called when the profiling instance reports results, which for an idle pooled
                    // agent means the process ended; the entry is then removed so it cannot be
                    // reused.
                    DelegateResultHandler exitHandler = new DelegateResultHandler(exitCodeGetter: _ =>
                    {
                        myLogger.WhenVerbose()?.Log($"Profiling of process {processUnderProfiler.ProcessId} finished unexpectedly");
                        lock (myPool) myPool.Remove(poolEntryId);
                    });
                    processUnderProfiler.ProfilingInstance.AddProfilerResultsHandler(poolEntryLifetime, exitHandler);
                }, poolEntryLifetime, TaskContinuationOptions.None, threading.Tasks.Scheduler);
            });

            // Clears the pool only on the transition to false; enabling the setting leaves the
            // pool empty until the next allocation fills it.
            myUsePreloadedTestRunners.Change.Advise_When(lifetime, false, () => ClearPool().LogOnFaulted(myLogger));
            // Pooled agents were started with the old filters, so any filter change discards all
            // of them.
            unitTestingFiltersProvider.FiltersChanged.Advise(lifetime, () => ClearPool().LogOnFaulted(myLogger));
            contextBoundSettingsStore.GetValueProperty(lifetime, (GeneralSettingsKey s) => s.UseNGenImages).Change.Advise_NoAcknowledgement(lifetime, () => ClearPool().LogOnFaulted(myLogger));
            // Only project-model changes after the solution is open count; opening and closing are
            // skipped, and every ProjectReferenceChange found in the delta tree closes the .NET
            // Core agents while .NET Framework agents stay pooled.
            changeManager.Changed2.Advise(lifetime, args =>
            {
                if (!(args.ChangeMap.GetChange(solution) is ProjectModelChange change)
                    || change.IsOpeningSolution
                    || change.IsClosingSolution) return;

                change.VisitDeltasRecursively(c =>
                {
                    if (c is ProjectReferenceChange) CloseNetCorePooledAgents().LogOnFaulted(myLogger);
                });
            });
            // A lower limit trims the oldest entries at once; a higher limit does not add agents,
            // since new entries come only from later allocations.
            myUnitTestingSettings.MaxParallelRunsInLaunch.Change.Advise_NoAcknowledgement(lifetime, () => NormalizePoolSize().LogOnFaulted(myLogger));


            // Runs when the component lifetime ends; ShutdownPooledAgents yields on the eternal
            // lifetime, so the shutdowns still proceed after this lifetime has terminated.
            lifetime.OnTermination(() => ClearPool().LogOnFaulted(myLogger));
        }


        /// <summary>
        /// Snapshots and empties the pool in one locked step so no allocation can take an entry
        /// that is about to be shut down; the slower shutdown then runs without the lock.
        /// </summary>
        private async Task ClearPool()
        {
            PoolEntry[] entriesToShutdown;
            lock (myPool)
            {
                entriesToShutdown = myPool.Values.ToArray();
                myPool.Clear();
            }

            if (entriesToShutdown.Length == 0) return;

            myLogger.WhenTrace()?.Log($"Removing all test runner agents from the pool ({entriesToShutdown.Length} agents are currently running)");
            await ShutdownPooledAgents(entriesToShutdown).ConfigureAwait(false);
        }

        /// <summary>
        /// Removes the oldest entries, by CreationTime, until the count is at most
        /// MaxParallelRunsInLaunch; for example with a limit of 2 and 5 entries, the 3 earliest
        /// created are removed and shut down.
        /// </summary>
        private async Task NormalizePoolSize()
        {
            var maxPoolSize = myUnitTestingSettings.MaxParallelRunsInLaunch.Value;
            PoolEntry[] entriesToShutdown;
            lock (myPool)
            {
                // Returns without logging or shutting down anything when the pool already fits the
                // limit.
                if (myPool.Count <= maxPoolSize) return;

                var entriesAboveMaxSize = myPool
                    .OrderBy(entry => entry.Value.CreationTime)
                    .Take(myPool.Count - maxPoolSize)
                    .ToArray();

                entriesToShutdown = new PoolEntry[entriesAboveMaxSize.Length];
                for (var i = 0; i < entriesAboveMaxSize.Length; i++)
                {
                    myPool.Remove(entriesAboveMaxSize[i].Key);
                    entriesToShutdown[i] = entriesAboveMaxSize[i].Value;
                }
            }

            myLogger.WhenTrace()?.Log($"Removing oldest test runner agents from the pool ({entriesToShutdown.Length} agents will be shutdown)");
            await ShutdownPooledAgents(entriesToShutdown).ConfigureAwait(false);
        }

        /// <summary>
        /// Removes and shuts down only entries with IsNetCoreAgent set, keeping .NET Framework
        /// agents in the pool.
        /// </summary>
        private async Task CloseNetCorePooledAgents()
        {
            PoolEntry[] entriesToShutdown;
            lock (myPool)
            {
                var entries = myPool
                    .Where(poolEntry => poolEntry.Value.IsNetCoreAgent)
                    .ToArray();
                if (entries.Length == 0) return;

                entriesToShutdown = new PoolEntry[entries.Length];
                for (var i = 0; i < entries.Length; i++)
                {
                    myPool.Remove(entries[i].Key);
                    entriesToShutdown[i] = entries[i].Value;
                }
            }

            myLogger.WhenTrace()?.Log($"Removing netcoreapp test runner agents from the pool ({entriesToShutdown.Length} agents will be shutdown)");
            await ShutdownPooledAgents(entriesToShutdown).ConfigureAwait(false);
        }

        /// <summary>
        /// Shuts agents down one after another; each step awaits the entry's start task first, so
        /// an agent still starting is shut down once it is up, and a failure on one entry is caught
        /// and logged without stopping the rest.
        /// </summary>
        private async Task ShutdownPooledAgents([NotNull] IEnumerable<PoolEntry> poolEntries)
        {
            // Yields before any work so callers (event handlers or code holding the pool lock a
            // moment ago) return at once; the eternal lifetime lets this run even after the
            // component lifetime ends.
            await myThreading.Tasks.Yield(Lifetime.Eternal);

            foreach (var poolEntry in poolEntries)
            {
                myLogger.WhenTrace()?.Log($"Shutting down test runner agent: start time={poolEntry.CreationTime.ToLocalTime()}, arguments: {poolEntry.StartInfo.Arguments}");
                await myLogger.CatchAsync(async () =>
                {
                    var agent = await poolEntry.StartAgentTask;
                    await agent.Shutdown();
                });
            }
        }

        /// <summary>
        /// Hands out an agent for a run: other host providers and non-execution contexts get a
        /// freshly started agent untouched by the pool, and ineligible runs get a fresh agent with
        /// profiler results bound; otherwise a matching pooled agent is used and a replacement is
        /// queued.
        /// </summary>
        public async Task<ITestRunnerAgent> Allocate(ITestRunnerContext context, CancellationToken ct)
        {
            var executionContext = context as ITestRunnerExecutionContext;
            if (executionContext == null ||
                executionContext.Run.Launch.HostProvider.ID != "Cover" &&
                executionContext.Run.Launch.HostProvider.ID != "ContinuousTesting")
                return await myAgentInvoker.StartTestRunnerAgent(context, ct).ConfigureAwait(false);

            // This start info is the pool key; two runs share pooled agents only when
            // ProcessStartInfoEqualityComparer finds their file name, arguments, working directory
            // and environment equal.
            var comparableStartInfo = executionContext.ToComparableTestRunnerStartInfo();

            if (!CanUsePooledAgent(comparableStartInfo, executionContext))
            {
                var startedAgent = await myAgentInvoker.StartTestRunnerAgent(context, ct).ConfigureAwait(false);
                BindAgentToContext(startedAgent, executionContext);
                return startedAgent;
            }

            // When keep-alive applies, the run's settings are changed so the agent stays up, and
            // the agent is returned wrapped so its shutdown puts it back into the pool.
            var keepAliveRequested = CanKeepAgentAlive(executionContext);
            if (keepAliveRequested) executionContext.Settings.TestRunner.KeepAlive.Value = true;

            var launchId = executionContext.Run.Launch.Id;
            // Recorded with the entry so a project reference change can close only the .NET Core
            // agents.
            var isNetCoreAgent = !executionContext.RuntimeEnvironment.TargetFrameworkId.IsNetFramework;
            Task<ITestRunnerAgent> agentTask;
            lock (myPool)
            {
                // An entry created during this same launch is skipped, so a launch never takes the
                // replacement agent it queued itself; the first entry with a different launch id
                // wins.
                var suitableEntryId = myStartInfoToPoolEntryIdsMap[comparableStartInfo].FirstOrDefault(id => myPool[id].LaunchId != executionContext.Run.Launch.Id);
                if (suitableEntryId != null)
                {
                    var entry = myPool[suitableEntryId];
                    myPool.Remove(suitableEntryId);
                    // The entry leaves the pool before its task is awaited, so no other allocation
                    // can take the same agent.
                    agentTask = WaitForPooledTestRunnerAgent(launchId, comparableStartInfo, isNetCoreAgent, entry.StartAgentTask, ct);
                }
                else if (keepAliveRequested)
                    agentTask = WaitForPooledTestRunnerAgent(launchId, comparableStartInfo, isNetCoreAgent, StartPooledTestRunnerAgentFromNewThread(executionContext), ct);
                else
                    agentTask = StartTestRunnerAgentFromNewThread(executionContext, ct);
            }

            // Awaited outside the lock so the pool stays available while the agent starts.
            var agent = await agentTask.ConfigureAwait(false);
            BindAgentToContext(agent, executionContext);
            if (keepAliveRequested)
                return new ReusableTestRunnerAgentWrapper(this, launchId, comparableStartInfo, isNetCoreAgent, agent);

            // Replenishes the pool: after this run receives an agent, another one with the same
            // start info starts in the background for a later launch.
            CreateNewPoolEntry(launchId, comparableStartInfo, isNetCoreAgent, StartPooledTestRunnerAgentFromNewThread(executionContext));
            return agent;
        }

        /// <summary>
        /// Awaits a pooled agent's start task while honouring the run's cancellation token; on
        /// cancellation the still-valid start task is put back into the pool under a new id instead
        /// of being lost.
        /// </summary>
        private async Task<ITestRunnerAgent> WaitForPooledTestRunnerAgent(string launchId, ProcessStartInfo startInfo, bool isNetCoreAgent, Task<ITestRunnerAgent> startAgentTask, CancellationToken ct)
        {
            var tcs = new TaskCompletionSource<ITestRunnerAgent>();
            using (ct.Register(() =>
            {
                // TrySetCanceled fails when the task already finished, and then the agent belongs
                // to the caller and must not be returned to the pool.
                if (!tcs.TrySetCanceled(ct)) return;
                CreateNewPoolEntry(launchId, startInfo, isNetCoreAgent, startAgentTask);
            }))
            {
                // The start task's outcome completes tcs on the threading scheduler, and disposing
                // the registration once awaited stops a later cancellation from re-pooling the
                // agent.
                startAgentTask.FlowInto(tcs, myThreading.Tasks.Scheduler);
                return await tcs.Task.ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Yields on the component lifetime before starting, so the agent start does not run on the
        /// caller's thread, which may be holding the pool lock.
        /// </summary>
        [ItemCanBeNull]
        private async Task<ITestRunnerAgent> StartTestRunnerAgentFromNewThread(ITestRunnerContext context, CancellationToken ct)
        {
            await myThreading.Tasks.Yield(myLifetime);
            return await myAgentInvoker.StartTestRunnerAgent(context, ct);
        }

        /// <summary>
        /// Starts an agent meant to sit idle in the pool, tied to its own lifetime rather than the
        /// requesting run's, so it outlives that run; the lifetime ends when the process exits or
        /// the start fails.
        /// </summary>
        [NotNull]
        private async Task<ITestRunnerAgent> StartPooledTestRunnerAgentFromNewThread([NotNull] ITestRunnerExecutionContext context)
        {
            var lifetimeDefinition = Lifetime.Define(Lifetime.Eternal);
            var pooledAgentContext = new PooledTestRunnerAgentContext(lifetimeDefinition.Lifetime, context);
            try
            {
                var agent = await StartTestRunnerAgentFromNewThread(pooledAgentContext, CancellationToken.None);
                // Subscribing before the IsRunning check means an exit after the check still ends
                // the lifetime, while an exit before it is caught by the check.
                agent.Process.Exited += (_, _) => lifetimeDefinition.Terminate();

                if (!agent.Process.IsRunning)
                    throw new ProcessExitedUnexpectedlyException("Pooled test runner agent exited right after the start");

                // Drops the reference to the requesting run's context so the idle agent does not
                // keep that run alive; the wrapper context must not be queried after this point.
                pooledAgentContext.CleanUpBaseContext();
                return agent;
            }
            catch (Exception)
            {
                // Ends the private lifetime on any failure and rethrows, so the pool watcher sees
                // a faulted task and removes the entry.
                lifetimeDefinition.Terminate();
                throw;
            }
        }

        /// <summary>
        /// Routes profiler results of the agent's process to the run that now owns it, for the
        /// run's lifetime; agents not under the profiler or containers without a handler provider
        /// are left unbound.
        /// </summary>
        private static void BindAgentToContext([NotNull] ITestRunnerAgent agent, ITestRunnerExecutionContext context)
        {
            if (!(agent.Process is IPreparedProcessUnderProfiler processUnderProfiler)) return;

            var provider = context.Container.TryGetComponent<IProvideProfilerResultsHandlers>();
            if (provider == null) return;

            var resultsHandler = provider.GetProfilerResultsHandler(context.Run);
            processUnderProfiler.ProfilingInstance.AddProfilerResultsHandler(context.Lifetime, resultsHandler, yield: false);
        }

        /// <summary>
        /// Pooling is allowed only when the setting is on, the project is not a Windows 10
        /// universal project, the run sets no chain-profiler environment variables, and no custom
        /// coverage configuration is required.
        /// </summary>
        private bool CanUsePooledAgent(ProcessStartInfo startInfo, ITestRunnerExecutionContext context)
        {
            if (!myUsePreloadedTestRunners.Value) return false;

            if (context.RuntimeEnvironment.Project.IsWindows10UniversalProject())
                return false;

            // .NET Framework agents are pooled only on Windows and only when Mono is not the
            // preferred platform.
            if (context.RuntimeEnvironment.TargetFrameworkId.IsNetFramework && (!PlatformUtil.IsRunningUnderWindows || context.RuntimeEnvironment.PlatformMonoPreference == PlatformMonoPreference.Mono))
                return false;

            if (ChainProfilerEnvVars.Guid.Any(startInfo.Environment.ContainsKey)
                || ChainProfilerEnvVars.Path32.Any(startInfo.Environment.ContainsKey)
                || ChainProfilerEnvVars.Path64.Any(startInfo.Environment.ContainsKey))
                return false;

            var launchCoverageConfigurationInfo = context.Container.TryGetComponent<ILaunchCoverageConfigurationInfo>();
            if (launchCoverageConfigurationInfo?.CustomConfigurationRequired() == true) return false;

            return true;
        }

        private static bool CanKeepAgentAlive(ITestRunnerExecutionContext context)
        {
            return false;
        }

        /// <summary>
        /// Adds an entry under a new Guid id with the current time, then trims the pool, so an
        /// entry just added can be shut down at once when the pool was already full and it is not
        /// among the newest.
        /// </summary>
        private void CreateNewPoolEntry([NotNull] string launchId, [NotNull] ProcessStartInfo startInfo, bool isNetCoreAgent, [NotNull] Task<ITestRunnerAgent> startAgentTask, bool reusedAgent = false)
        {
            lock (myPool)
            {
                myPool[Guid.NewGuid().ToString()] = new PoolEntry {CreationTime = DateTime.Now, LaunchId = launchId, StartInfo = startInfo, IsNetCoreAgent = isNetCoreAgent, StartAgentTask = startAgentTask};
                myLogger.WhenTrace()?.Log($"New test runner agent added to the pool: pool size={myPool.Count}, reused={reusedAgent}, arguments: {startInfo.Arguments}");
            }

            // Called after leaving the lock because NormalizePoolSize takes the same lock itself
            // and then shuts agents down.
            NormalizePoolSize().LogOnFaulted(myLogger);
        }


        /// <summary>
        /// One pooled agent: StartAgentTask may still be running when the entry is taken, and
        /// CreationTime orders entries for trimming.
        /// </summary>
        private class PoolEntry
        {
            [NotNull] public DateTime CreationTime { get; init; }
            [NotNull] public string LaunchId { get; init; }
            public bool IsNetCoreAgent { get; init; }
            [NotNull] public ProcessStartInfo StartInfo { get; init; }

            [NotNull] public Task<ITestRunnerAgent> StartAgentTask { get; init; }
        }

        /// <summary>
        /// Agent handed to a keep-alive run; every member passes through to the inner agent except
        /// Shutdown, which keeps the process and returns it to the pool.
        /// </summary>
        private class ReusableTestRunnerAgentWrapper : ITestRunnerAgent
        {
            [NotNull] private readonly PreloadedTestRunnerAgentPool myAgentPool;
            [NotNull] private readonly string myLaunchId;
            [NotNull] private readonly ProcessStartInfo myStartInfo;
            private readonly bool myIsNetCoreAgent;
            [NotNull] private readonly ITestRunnerAgent myInnerAgent;

            public ReusableTestRunnerAgentWrapper([NotNull] PreloadedTestRunnerAgentPool agentPool, [NotNull] string launchId, [NotNull] ProcessStartInfo startInfo, bool isNetCoreAgent, [NotNull] ITestRunnerAgent innerAgent)
            {
                myAgentPool = agentPool;
                myLaunchId = launchId;
                myStartInfo = startInfo;
                myIsNetCoreAgent = isNetCoreAgent;
                myInnerAgent = innerAgent;
            }

            public string Id => myInnerAgent.Id;
            public Lifetime Lifetime => myInnerAgent.Lifetime;
            public IPreparedProcess Process => myInnerAgent.Process;
            public JetBrains.MelbeTra.TestRunner.Abstractions.IMessageBroker MessageBroker => myInnerAgent.MessageBroker;
            public object ActivationOptions => myInnerAgent.ActivationOptions;

            public Task<int> Shutdown()
            {
                // An agent whose process has already exited is not pooled again; 0 is reported
                // either way.
                if (!myInnerAgent.Process.IsRunning) return Task.FromResult(0);

                myAgentPool.CreateNewPoolEntry(myLaunchId, myStartInfo, myIsNetCoreAgent, Task.FromResult(myInnerAgent), reusedAgent: true);
                return Task.FromResult(0);
            }
        }

        /// <summary>
        /// Context used to start a pooled agent: it gives the agent its own lifetime and logger and
        /// forwards every other member to the requesting run's context until CleanUpBaseContext is
        /// called.
        /// </summary>
        private class PooledTestRunnerAgentContext : UserDataHolder, ITestRunnerExecutionContext
        {
            [NotNull] private ITestRunnerExecutionContext myBaseContext;

            public PooledTestRunnerAgentContext(Lifetime lifetime, [NotNull] ITestRunnerExecutionContext baseContext)
            {
                myBaseContext = baseContext;
                Lifetime = lifetime;
                // UniqueId reads the base context, so the logger is created only after
                // myBaseContext is assigned.
                Logger = JetBrains.Util.Logging.Logger.GetLogger("PooledTestRunner#" + UniqueId);
                IsRunFinished = false;
            }

            public Lifetime Lifetime { get; }
            public ILogger Logger { get; }
            public IUnitTestingSettings Settings => myBaseContext.Settings;
            public TestRunnerRuntimeEnvironment RuntimeEnvironment => myBaseContext.RuntimeEnvironment;
            public ITestRunnerAdditionalStartupOptions StartupOptions => myBaseContext.StartupOptions;
            public IComponentContainer Container => myBaseContext.Container;
            public ITestRunnerAdapter Adapter => myBaseContext.Adapter;
            public System.Xml.XmlDocument RunSettings => myBaseContext.RunSettings;

            public FileSystemPath GetOutputPath() => myBaseContext.GetOutputPath();
            public TData GetSettings<TData>(JetBrains.Application.Settings.Extentions.ICachedSettingsReader<TData> reader) where TData : class => myBaseContext.GetSettings(reader);
            public string UniqueId => myBaseContext.UniqueId;
            public IProject Project => myBaseContext.Project;
            public JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId TargetFrameworkId => myBaseContext.TargetFrameworkId;
            public JetBrains.MelbeTra.UnitTestFramework.Elements.UnitTestElementOrigin Origin => myBaseContext.Origin;
            public JetBrains.MelbeTra.UnitTestFramework.Criteria.IUnitTestElementCriterion Criterion => myBaseContext.Criterion;

            public bool IsRunFinished { get; set; }

            public JetBrains.MelbeTra.UnitTestFramework.Execution.Launch.IUnitTestRun Run => myBaseContext.Run;

            public bool RunAllChildren(JetBrains.MelbeTra.UnitTestFramework.Elements.IUnitTestElement element) => myBaseContext.RunAllChildren(element);
            public bool IsRunExplicitly(JetBrains.MelbeTra.UnitTestFramework.Elements.IUnitTestElement element) => myBaseContext.IsRunExplicitly(element);

            public void CleanUpBaseContext()
            {
                myBaseContext = null;
            }
        }

        /// <summary>
        /// Compares start infos by value so agents started for equal commands are found under one
        /// key in the start-info index.
        /// </summary>
        private class ProcessStartInfoEqualityComparer : IEqualityComparer<ProcessStartInfo>
        {
            public bool Equals(ProcessStartInfo x, ProcessStartInfo y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null) return false;
                if (y == null) return false;
                // Equality by exact runtime type, so a subclass instance never matches a plain
                // ProcessStartInfo.
                if (x.GetType() != y.GetType()) return false;
                return x.FileName == y.FileName && x.Arguments == y.Arguments && x.WorkingDirectory == y.WorkingDirectory && x.Environment.IsEquivalentTo(y.Environment);
            }

            public int GetHashCode(ProcessStartInfo obj)
            {
                unchecked
                {
                    var hashCode = (obj.FileName.GetHashCode() * 397) ^ obj.Arguments.GetHashCode();
                    hashCode = (hashCode * 397) ^ obj.WorkingDirectory.GetHashCode();
                    // Environment entries are combined with XOR, which ignores order, so equal
                    // environments listed in a different order still hash alike; the count is
                    // mixed in as the seed.
                    var envVarsHash = obj.Environment.Count.GetHashCode();
                    envVarsHash = obj.Environment.Aggregate(envVarsHash, (current, envVar) => current ^ envVar.GetHashCode());
                    hashCode = (hashCode * 397) ^ envVarsHash;
                    return hashCode;
                }
            }

            public static readonly IEqualityComparer<ProcessStartInfo> Instance = new ProcessStartInfoEqualityComparer();
        }
    }
}
