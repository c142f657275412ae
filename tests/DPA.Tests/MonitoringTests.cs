/*
 * Checks how the backend's monitoring scope handles a monitored process's events. MonitoringScope
 * binds the protocol root and the IDE model over a server socket wire, creates the backend shell
 * and sets the solution's monitoring settings, then builds the monitoring scope on them.
 * StartSession starts a data session for this process and waits for its data container. The freeze
 * and counter tests fire events straight into the session's CLR events controller, with timestamps
 * taken relative to now. The last test drives the real path from the mediator through an
 * event-pipe collector attached to this process.
 */
using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Threading;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector.Dal.Debugger;
using DPA.Core.DataCollector.Dal.EventCounters;
using DPA.Core.DataCollector.Dal.Win32k;
using DPA.Core.DataSessionScope;
using DPA.Core.Model;
using DPA.Core.Processing.Impl.ProcessTree;
using DPA.Monitoring.Counters;
using DPA.Monitoring.Services;
using DPA.Monitoring.Services.Issues;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Backend.Assembler;
using JetBrains.DPA.Protocol.Backend.ShellScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using Xunit;

namespace DPA.Tests
{
  /// <summary>
  /// A monitored process's events, as the backend's monitoring scope handles them for a session:
  /// the data container of the session gets its issues and counters.
  /// </summary>
  public class MonitoringTests : IDisposable
  {
    /// <summary>
    /// Owns the protocol, the scopes and any collector session a test starts.
    /// </summary>
    private readonly LifetimeDefinition myLifetime = new LifetimeDefinition();
    /// <summary>
    /// A random folder under the temp path that receives the session's monitoring data; it is
    /// deleted in Dispose.
    /// </summary>
    private readonly string myFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly DpaProtocolSolution mySolution = new DpaProtocolSolution();
    /// <summary>
    /// Set by StartSession so the tests can fire events into this session's controller.
    /// </summary>
    private DataSession myDataSession;

    public void Dispose()
    {
      // Terminating first stops the monitoring before its folder is removed.
      myLifetime.Terminate();
      if (Directory.Exists(myFolder)) Directory.Delete(myFolder, true);
    }

    /// <summary>The backend's shell and its monitoring scope as the backend makes them.</summary>
    private (DpaBackendShellScope Shell, BackendMonitoringScope Scope) MonitoringScope()
    {
      var lifetime = myLifetime.Lifetime;
      // A server wire on a synchronous scheduler. No client ever connects to it; the models only
      // need to be bound so their properties can be set and read in-process.
      var protocol = new Protocol("Backend", new Serializers(), new Identities(IdKind.Client), SynchronousScheduler.Instance,
        new SocketWire.Server(lifetime, SynchronousScheduler.Instance, null, "Backend"), lifetime);
      var facade = new ReflectionSerializersFacade();
      // Binding through the reflection facade attaches the root and the IDE model to the protocol;
      // the shell and the monitoring scope read the values set on them afterwards.
      var root = facade.InitBind(new DpaProtocolRoot(), lifetime, protocol);
      var rider = facade.InitBind(new DpaRiderModel(), lifetime, protocol);
      var shell = new DpaBackendShellScope(lifetime, root, rider, new ShellLocks());
      root.MonitoringStatistics.Value = new MonitoringProtocolStatistics();
      root.DpaSolution.Value = mySolution;
      var monitoringModel = new MonitoringProtocolModel();
      rider.Monitoring.Value = monitoringModel;
      mySolution.StartMode.Value = ProtocolMonitoringStartMode.RunAndKeepMonitoring;
      mySolution.MonitoringDatabasePath.Value = FileSystemPath.Parse(myFolder);
      // The counter settings ask for the System.Runtime provider only, which the counter test
      // relies on.
      mySolution.CounterProtocolSessionSettings.Value = new CounterProtocolSessionSettings(1000, new[] { "System.Runtime" },
        new System.Collections.Generic.Dictionary<string, Guid>(), Array.Empty<string>(), 10, 10);
      // UI freezes are inspected with a 300 ms threshold and no cap on the number of issues; the
      // freeze tests reason with these numbers.
      mySolution.IsEnabledUiFreezeInspection.Value = true;
      mySolution.UiFreezeInspectionThreshold.Value = TimeSpan.FromMilliseconds(300);
      mySolution.UiFreezeIssuesCount.Value = int.MaxValue;
      // Every setting is in place before the scope is built from the shell's builder. The
      // GC-pressure test sets its own settings before calling this method.
      return (shell, new BackendMonitoringScope(lifetime, mySolution, monitoringModel, shell.Builder));
    }

    /// <summary>The monitoring scope as the backend makes it, and a session of this process started in it.</summary>
    private IMonitoringSessionDataContainer StartSession()
    {
      var lifetime = myLifetime.Lifetime;
      var (shell, scope) = MonitoringScope();
      // Session id 7, with the temp folder as the place for its data.
      myDataSession = new DataSession(lifetime, new MediatorSessionId(7), FileSystemPath.Parse(myFolder));
      // This very process is described as the started process, under the name App.
      var process = new ProcessStartInfo(Environment.ProcessId, DateTime.Now, 0, "App");
      // SessionStarting returns parameters for the collector; a non-empty result shows the scope
      // took the session.
      var parameters = scope.SessionStarting(new IProcessorFacade.SessionStartingArgs(new BuildConfigurationInfo(), false, false, false, false,
        new IProcessorFacade.SessionProcessInfo(process.ProcessId, "App")), myDataSession, new ProcessLifetime(lifetime, process)).Result;
      Assert.False(parameters.IsEmpty);
      // Starting the session after SessionStarting makes its container appear in the shell's
      // MonitoringDataContainer.
      myDataSession.StartSession();

      var sessions = shell.Builder.Build<MonitoringDataContainer>().SessionContainers;
      // Waits up to ten seconds for that container and pumps dispatcher messages while waiting.
      Assert.True(SpinWait.SpinUntil(() =>
      {
        JetDispatcher.PumpMessagesOnce();
        return sessions.Count == 1;
      }, TimeSpan.FromSeconds(10)));
      return sessions.Single();
    }

    /// <summary>
    /// Turns an age into a past stopwatch timestamp. With ago = 700 ms and a frequency of
    /// 10,000,000 ticks a second, it subtracts 7,000,000 ticks from now. A negative age gives a
    /// time in the future.
    /// </summary>
    private static ulong Ticks(TimeSpan ago) => (ulong)(Stopwatch.GetTimestamp() - (long)(ago.TotalSeconds * Stopwatch.Frequency));

    [Fact]
    public void AUiFreezeLongerThanTheThresholdOutsideADebuggerBreakIsAnIssue()
    {
      var container = StartSession();
      var events = myDataSession.ClrEventsController;

      // A message check delayed 800 ms exceeds the 300 ms threshold, which gives one UiFreeze
      // issue whose metric is the whole 800 ms.
      events.OnMessageCheckDelay.Fire(Ticks(TimeSpan.Zero), new MessageCheckDelay(1, 800));
      Assert.Equal(1, container.GetIssueCount().Count);
      var issue = container.GetIssue(0, true);
      Assert.Equal(MonitoringDataKind.UiFreeze, issue.Kind);
      Assert.Equal(TimeSpan.FromMilliseconds(800), issue.Payload.MetricDataProvider.Value.Timespan);

      // A short freeze is none, nor a long one spent mostly at a debugger break.
      events.OnMessageCheckDelay.Fire(Ticks(TimeSpan.Zero), new MessageCheckDelay(1, 100));
      // A break 700 ms ago and a continue 100 ms ago cover 600 ms of the 800 ms freeze that ends
      // now. That leaves 200 ms, under the threshold, so the count stays at one.
      events.OnDebuggerBreak.Fire(Ticks(TimeSpan.FromMilliseconds(700)), new DebuggerBreak(1));
      events.OnDebuggerContinue.Fire(Ticks(TimeSpan.FromMilliseconds(100)), new DebuggerContinue(1));
      events.OnMessageCheckDelay.Fire(Ticks(TimeSpan.Zero), new MessageCheckDelay(1, 800));
      Assert.Equal(1, container.GetIssueCount().Count);
    }

    [Fact]
    public void EveryDebuggerBreakInsideAFreezeCountsAgainstIt()
    {
      var container = StartSession();
      var events = myDataSession.ClrEventsController;

      // An 800 ms freeze with two breaks in it, 300 ms each, the later one lasting past its end:
      // 200 ms are left, under the threshold.
      events.OnDebuggerBreak.Fire(Ticks(TimeSpan.FromMilliseconds(750)), new DebuggerBreak(1));
      events.OnDebuggerContinue.Fire(Ticks(TimeSpan.FromMilliseconds(450)), new DebuggerContinue(1));
      events.OnDebuggerBreak.Fire(Ticks(TimeSpan.FromMilliseconds(300)), new DebuggerBreak(1));
      // This continue lies 100 ms in the future, so only the part of the break up to now counts.
      // Both breaks must be subtracted: taking only the first would leave 500 ms and an issue.
      events.OnDebuggerContinue.Fire(Ticks(TimeSpan.FromMilliseconds(-100)), new DebuggerContinue(1));
      events.OnMessageCheckDelay.Fire(Ticks(TimeSpan.Zero), new MessageCheckDelay(1, 800));
      // No issue at all, unlike the undisturbed 800 ms freeze in the test above.
      Assert.Equal(0, container.GetIssueCount().Count);
    }

    [Fact]
    public void TheCountersOfTheProvidersAskedForAddUp()
    {
      var container = StartSession();
      var events = myDataSession.ClrEventsController;

      // Two sum counts of 2 and 3 for the same System.Runtime counter are added up to 5.
      events.OnSumEventCounter.Fire(Ticks(TimeSpan.Zero), new SumEventCounter("System.Runtime", "exception-count", "Exception Count", 2));
      events.OnSumEventCounter.Fire(Ticks(TimeSpan.Zero), new SumEventCounter("System.Runtime", "exception-count", "Exception Count", 3));
      // System.Net.Http is not among the providers in the session settings, so its counter is left
      // out.
      events.OnMeanEventCounter.Fire(Ticks(TimeSpan.Zero), new MeanEventCounter("System.Net.Http", "requests-started", "Requests Started", 7));

      var counter = Assert.Single(container.Counters);
      // The stored counter carries the display name Exception Count, not the counter name
      // exception-count.
      Assert.Equal(new Counter("System.Runtime", "Exception Count", 5), counter);
    }

    // A .NET process (this one) that collects its garbage most of the time, started under the
    // monitoring: the backend's mediator gives its session a streaming file, the IDE side's event-pipe
    // collector writes the process's events into it, the session reads them, and the monitoring
    // finds the pressure.
    [Fact]
    public void TheEventPipeCollectorsEventsOfAProcessUnderGcPressureMakeAnIssue()
    {
      var lifetime = myLifetime.Lifetime;
      // GC pressure is inspected with a 500 ms time threshold, a 0.2 ratio threshold and no cap,
      // all set before MonitoringScope builds the scope.
      mySolution.IsEnabledGcPressureInspection.Value = true;
      mySolution.GcPressureTimeThreshold.Value = TimeSpan.FromMilliseconds(500);
      mySolution.GcPressureRatioThreshold.Value = 0.2;
      mySolution.GcPressureIssuesCount.Value = int.MaxValue;
      var (shell, scope) = MonitoringScope();
      // The provider hands the monitoring scope to the mediator as its processor facade.
      var provider = new MonitoringProcessorFacadeProvider();
      provider.SetFacade(lifetime, scope);
      // Every session this mediator starts gets id 8.
      var mediator = new JetBrains.DPA.Protocol.Backend.ControllerScope.RiderMediator(new IProcessorFacadeProvider[] { provider },
        () => new MediatorSessionId(8), new DPA.Core.Processing.SessionSignals(), lifetime);
      var events = new ProcessListenerEvents();
      // For this process, OnProcessStarting returns the collector parameters and the streaming
      // file the session reads.
      var result = mediator.OnProcessStarting(new BuildConfigurationInfo(), false, false, "App", new StartingEnvironmentVars(null, null, null, null),
        events, Environment.ProcessId).Result;
      var file = result.StreamingFileHandle.Value;

      // The collector controller writes this process's runtime events into that file, which it
      // finds by the file's owner process id and handle.
      var collector = new DPA.Core.DataCollector.EventPipe.EventPipeCollectorControllerProvider(lifetime, new DPA.Core.Util.DefaultLogsCollector())
        .CollectorController.Value;
      var processTerminating = new ViewableProperty<bool>(false);
      // processTerminating is never set in this test, so the collector session keeps running until
      // the lifetime ends.
      collector.CreateClrSessionAsync(lifetime, processTerminating, new ViewableProperty<DPA.Core.DataCollector.CollectorSessionStopReason>(),
        result.CollectorParameters, Environment.ProcessId, file.OwnerPid, file.Handle, null, false).Wait();

      var sessions = shell.Builder.Build<MonitoringDataContainer>().SessionContainers;
      Assert.True(SpinWait.SpinUntil(() =>
      {
        JetDispatcher.PumpMessagesOnce();
        return sessions.Count == 1;
      }, TimeSpan.FromSeconds(10)));
      var container = sessions.Single();
      // Two million small arrays, kept alive by the KeepAlive below, give every forced collection
      // a large live heap to walk.
      var garbage = Enumerable.Range(0, 2_000_000).Select(i => new object[] { i }).ToArray();
      var pressure = Stopwatch.StartNew();
      // Forced, blocking, compacting gen-2 collections run every 20 ms until an issue appears or
      // 30 seconds pass. The issue comes from events read back through the file, so it can trail
      // the collections.
      while (pressure.Elapsed < TimeSpan.FromSeconds(30) && container.GetIssueCount().Count == 0)
      {
        GC.Collect(2, GCCollectionMode.Forced, true, true);
        Thread.Sleep(20);
      }
      GC.KeepAlive(garbage);

      Assert.True(container.GetIssueCount().Count > 0);
      Assert.Equal(MonitoringDataKind.GcPressure, container.GetIssue(0, true).Kind);
    }
  }
}
