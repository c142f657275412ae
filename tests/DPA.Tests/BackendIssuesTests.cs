/*
 * Checks that the issues the backend finds reach the protocol model's maps. Each test builds a
 * shell scope with locks, a sequential scheduler, statistics and task schedulers, and registers
 * the protocol solution with one processing scope. A solution scope made by the backend
 * configurator then starts the real processing scope on a random temp folder. Suspicions are
 * matched on that scope's task scheduler, and the tests pump dispatcher messages until the
 * protocol maps show the result. The restart test opens a second instance on the first one's
 * folder to read back what was stored.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BeatyBit.Armature;
using DPA.Core.Assembler;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Model.Session;
using DPA.Core.Processing;
using DPA.Core.Processing.Impl;
using DPA.Core.Processing.Impl.SuspicionMatcherService;
using DPA.Core.Session;
using DPA.Core.ShellComponents;
using DPA.Core.ShellComponents.DPA;
using DPA.Core.Util;
using DPA.Core.Util.Tasks;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Application.Threading;
using JetBrains.DPA.Protocol.Backend.Assembler;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using Xunit;

namespace DPA.Tests
{
  /// <summary>
  /// The backend's analysis scopes as its configurator sets them up: the issues a build
  /// configuration's processing finds reach the IDE's maps of the protocol model.
  /// </summary>
  public class BackendIssuesTests : IDisposable
  {
    /// <summary>
    /// One configuration shared by all tests. It is both the key of the protocol's processing-scope
    /// map and the configuration selected as active, so the solution scope builds its processing
    /// scope for it.
    /// </summary>
    private static readonly BuildConfigurationInfo ourConfiguration = new BuildConfigurationInfo { Identity = new BuildConfigurationId("Debug|Any CPU"), Name = "Debug" };
    /// <summary>
    /// Owns every scope and scheduler a test creates. Terminating it stops the backend.
    /// </summary>
    private readonly LifetimeDefinition myLifetime = new LifetimeDefinition();
    /// <summary>
    /// A fresh random folder under the temp path for each instance, used as the backend's storage
    /// root; what it holds outlives a lifetime and is read on restart.
    /// </summary>
    private readonly string myFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly DpaProtocolSolution mySolution = new DpaProtocolSolution();
    /// <summary>
    /// The protocol-side scope whose maps the assertions read; the backend publishes issues into
    /// this instance.
    /// </summary>
    private readonly DpaProtocolProcessingScope myScope = new DpaProtocolProcessingScope();

    public void Dispose()
    {
      // The lifetime ends first, so the backend stops before its folder is removed recursively.
      myLifetime.Terminate();
      if (Directory.Exists(myFolder)) Directory.Delete(myFolder, true);
    }

    /// <summary>
    /// Builds the backend as it runs and returns its processing scope for the shared configuration,
    /// failing if none appears within ten seconds.
    /// </summary>
    private ProcessingScope StartProcessingScope()
    {
      var lifetime = myLifetime.Lifetime;
      var shell = new StandardScope(lifetime);
      shell.Builder.Treat<IShellLocks>().AsInstance(new ShellLocks());
      shell.Builder.Treat<SequentialScheduler>().AsInstance(new SequentialScheduler("Test", System.Threading.Tasks.TaskScheduler.Default, false));
      shell.Builder.Treat<UsageStatistics>().AsIs();
      shell.Builder.Treat<IDpaStatistics>().AsCreated<DpaStatistics>();
      shell.Builder.Treat<ITaskSchedulerManager>().AsCreated<TaskSchedulerManager>();
      shell.Builder.Treat<DpaProtocolSolution>().AsInstance(mySolution);
      // The protocol scope goes into the solution's map before the configuration is selected
      // below, so the processing scope that selection triggers has this scope to publish into.
      mySolution.ProcessingScopes[ourConfiguration] = myScope;

      var solutionScope = new SolutionScope(lifetime, new MainThreadLifetime(lifetime),
        new BackendDpaScopeConfigurator(FileSystemPath.Parse(myFolder)), shell.Builder);
      // Selecting the configuration is what makes the solution scope start a processing scope;
      // creation does not finish within this call, hence the polling that follows.
      mySolution.Configuration.Value = ourConfiguration;
      IProcessingScope processingScope = null;
      // Polled for up to ten seconds; if it never succeeds, processingScope stays null and the
      // assertion fails.
      SpinWait.SpinUntil(() => solutionScope.TryGetProcessingScope(ourConfiguration, out processingScope), TimeSpan.FromSeconds(10));
      Assert.NotNull(processingScope);
      return (ProcessingScope)processingScope;
    }

    private static Suspicion ClosureSuspicion(long bytes)
    {
      var module = new MetadataModule("App.dll");
      var method = new MetadataMethod(module, new Method(MethodId.Empty, new MethodNameParts("App.Worker", "Run", "()"), null, new Module(ModuleId.Empty, "App.dll")));
      var point = new SequencePoint(SequencePointId.Empty, new Document(DocumentId.Empty, "/src/Worker.cs", Guid.Empty, null), new DocumentPosition(10, 5, 10, 40));
      var trace = new RuntimeStackTrace { StackFrames = new[] { new RuntimeStackFrame(method, 12, point, true) } };
      return new Suspicion(IssueType.Closure, trace, "App.Worker+<>c__DisplayClass0_0", bytes);
    }

    /// <summary>Runs the action on the processing scope's scheduler, where the issues are handled.</summary>
    private static T OnScheduler<T>(ProcessingScope scope, Func<T> action) =>
      scope.Builder.Build<ITaskScheduler>().ScheduleWithGlobalLifetime(_ => action(), "test").Result;

    /// <summary>
    /// Polls for up to ten seconds and pumps one dispatcher message per try, because the protocol
    /// maps change through the dispatcher; the assertion fails on timeout.
    /// </summary>
    private static void WaitFor(Func<bool> condition)
    {
      Assert.True(SpinWait.SpinUntil(() =>
      {
        JetDispatcher.PumpMessagesOnce();
        return condition();
      }, TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public void AnIssueFoundReachesTheProtocolOnceWithItsLargestOccurrence()
    {
      var scope = StartProcessingScope();
      // The matcher is built on the scheduler, the same thread every match below runs on.
      var matcher = OnScheduler(scope, () => scope.Builder.Build<SuspicionMatcher>());
      var session = new SessionInfo(SessionId.Empty, "App", "/bin/App", new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc));

      // The first occurrence is 4000 bytes and the second 1000, so the maximum and the last
      // occurrence differ and can both be checked.
      var first = OnScheduler(scope, () => matcher.Match(ClosureSuspicion(4000), session));
      var second = OnScheduler(scope, () => matcher.Match(ClosureSuspicion(1000), session));

      // The same place in the code is one issue, whose largest occurrence stays the first one.
      Assert.Equal(first.IssueId, second.IssueId);
      // Waiting for a last occurrence of 1000, not just for the key, ensures the second match has
      // also reached the protocol.
      WaitFor(() => myScope.ActualClosureAllocationIssues.ContainsKey(first.IssueId)
                    && myScope.ActualClosureAllocationIssues[first.IssueId].LastOccurrence.TotalAmount == 1000);
      var info = myScope.ActualClosureAllocationIssues[first.IssueId];
      Assert.Equal(4000, info.MaxOccurrence.TotalAmount);
      // Names travel as ids into the solution's Strings map; each lookup resolves one level of
      // that indirection.
      Assert.Equal("App.Worker+<>c__DisplayClass0_0", mySolution.Strings[info.Payload.AllocatedTypeName]);
      // Stack trace, frame, method and name parts are each stored once in the solution's maps and
      // referenced by id, so the single frame is followed through them down to the method name.
      var frame = mySolution.StackFrames[mySolution.StackTraces[info.StackTraceId].StackFrames.Single()];
      Assert.Equal("Run", mySolution.Strings[mySolution.MethodNameParts[mySolution.Methods[frame.MethodId].NamePartsId].Name]);
      // The session's process name is reached through the occurrence's session id.
      Assert.Equal("App", mySolution.Strings[myScope.SessionInfos[info.LastOccurrence.SessionId].ProcessName]);
      Assert.Equal(ProcessingState.Ready, myScope.ProcessingState.Value);
    }

    [Fact]
    public void AnExcludedOrFilteredIssueLeavesTheProtocolAndAnIncludedOneComesBack()
    {
      var scope = StartProcessingScope();
      // An issue is published first, so that excluding it has something to remove.
      var issue = OnScheduler(scope, () => scope.Builder.Build<SuspicionMatcher>().Match(ClosureSuspicion(4000),
        new SessionInfo(SessionId.Empty, "App", "/bin/App", DateTime.UtcNow)));
      WaitFor(() => myScope.ActualClosureAllocationIssues.ContainsKey(issue.IssueId));

#pragma warning disable CS0618
      // The warning disabled here is the one for obsolete members; the service is still resolved
      // from the processing scope.
      var excludeService = scope.Builder.Build<IIssuesExcludeService>();
#pragma warning restore CS0618
      // Exclude and Include run on the scheduler like matching; the 0 only gives OnScheduler a
      // result type.
      OnScheduler(scope, () => { excludeService.Exclude(issue.IssueId); return 0; });
      WaitFor(() => !myScope.ActualClosureAllocationIssues.ContainsKey(issue.IssueId));
      OnScheduler(scope, () => { excludeService.Include(issue.IssueId); return 0; });
      WaitFor(() => myScope.ActualClosureAllocationIssues.ContainsKey(issue.IssueId));

      // A filter on the process hides the issue; one on another process does not.
      mySolution.FilterState.Value = new FilterState(Array.Empty<IssueFilter>(), new[] { new IssueFilter("Other*", "*", "*", "*") });
      // A single pump is enough for the change to go through. The issue stays, since Other* does
      // not match the process App.
      JetDispatcher.PumpMessagesOnce();
      Assert.True(myScope.ActualClosureAllocationIssues.ContainsKey(issue.IssueId));
      // This filter must match for the issue to leave: app matches the process App regardless of
      // case, and R?n matches Run, with ? standing for one character.
      mySolution.FilterState.Value = new FilterState(Array.Empty<IssueFilter>(), new[] { new IssueFilter("app", "*", "App.Worker", "R?n") });
      WaitFor(() => !myScope.ActualClosureAllocationIssues.ContainsKey(issue.IssueId));
    }

    [Fact]
    public void IssuesFoundBeforeARestartAreKnownAfterIt()
    {
      var scope = StartProcessingScope();
      var issue = OnScheduler(scope, () => scope.Builder.Build<SuspicionMatcher>().Match(ClosureSuspicion(4000), new SessionInfo(SessionId.Empty, "App", "/bin/App", DateTime.UtcNow)));
      WaitFor(() => myScope.ActualClosureAllocationIssues.ContainsKey(issue.IssueId));
      // Ending the lifetime shuts the first backend down before a second one opens the same
      // folder.
      myLifetime.Terminate();

      using var restarted = new BackendIssuesTestsRestart(myFolder);
      // A 10-byte occurrence at the same place gets the old id, so the stored issue was loaded
      // back instead of a new one being made.
      Assert.Equal(issue.IssueId, OnScheduler(restarted.ProcessingScope, () => restarted.Matcher.Match(ClosureSuspicion(10), new SessionInfo(SessionId.Empty, "App", "/bin/App", DateTime.UtcNow))).IssueId);
      // The maximum of 4000 comes from the first run; the 10-byte occurrence does not lower it.
      Assert.Equal(4000, restarted.Scope.ActualClosureAllocationIssues[issue.IssueId].MaxOccurrence.TotalAmount);
    }

    /// <summary>
    /// Starts a second BackendIssuesTests on an existing folder and waits until the stored issue is
    /// back in its protocol scope.
    /// </summary>
    private sealed class BackendIssuesTestsRestart : IDisposable
    {
      private readonly BackendIssuesTests myTests;

      public BackendIssuesTestsRestart(string folder)
      {
        myTests = new BackendIssuesTests();
        // myFolder is readonly and already set to a new random path, so reflection replaces it
        // with the first run's folder before the backend starts.
        typeof(BackendIssuesTests).GetField(nameof(myFolder), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.SetValue(myTests, folder);
        var scope = myTests.StartProcessingScope();
        ProcessingScope = scope;
        Matcher = OnScheduler(scope, () => scope.Builder.Build<SuspicionMatcher>());
        Scope = myTests.myScope;
        // The single issue counted here is the one loaded from storage, present before any new
        // match.
        WaitFor(() => Scope.ActualClosureAllocationIssues.Count == 1);
      }

      public ProcessingScope ProcessingScope { get; }
      public SuspicionMatcher Matcher { get; }
      public DpaProtocolProcessingScope Scope { get; }
      /// <summary>
      /// Disposing the inner instance ends its lifetime and deletes the shared folder; the outer
      /// Dispose then finds no folder to remove.
      /// </summary>
      public void Dispose() => myTests.Dispose();
    }
  }
}
