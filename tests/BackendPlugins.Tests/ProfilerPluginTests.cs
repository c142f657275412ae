using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Common.Util.Shell;
using JetBrains.Common.Util.ViewModel.ModalWindows;
using JetBrains.DotTrace.Ide.Core.UnitTesting;
using JetBrains.Interop.WinApi;
using JetBrains.Profiler.ProfilingSessions.ShellComponents.Sessions;
using JetBrains.Profiler.ProfilingSessions.Util;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.MessageBox;
using JetBrains.Threading;
using JetBrains.Util;
using Xunit;

public class ProfilerPluginTests
{
  // The backend lists the profiling configurations of each runtime to the IDE, which asks it to
  // profile a run configuration with the sampling one: the plug-in builds the profiling configuration and starts a session, which reaches the profiling
  // engine; the engine is not here, so the IDE gets its refusal.
  [Fact]
  public void ProfilingARunConfigurationReachesTheEngine()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    DotProfilingConfigurationsHost host = null;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => host = solution.GetDotProfilingConfigurationsHost());
    var folder = Directory.CreateTempSubdirectory("profiling-solution-").FullName;
    using var backend = Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port, folder })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => host != null && host.CanStartProfiling.Value), TimeSpan.FromMinutes(2)), "profiling cannot start");
      ConfigurationView sampling = null;
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => host.RuntimeToAllProfileConfigurations.TryGetValue(Runtime.Core, out var views) &&
        (sampling = views.Find(v => v.Name == "Configurations_Templates_Sampling")) != null), TimeSpan.FromSeconds(30)), "the configurations of .NET are not listed");
      var program = Path.Combine(folder, "App.dll");
      var request = new DotProfileRequest(program, "--verbose", folder, false, new List<EnvironmentVariable> { new EnvironmentVariable("MODE", "test") },
        Runtime.Core, null, sampling);
      RdTaskResult<Unit> result = null;
      scheduler.Queue(() => host.ProfileRequestCall.Start(lifetime, request).Result.Advise(lifetime, r => result = r));

      Assert.True(SpinWait.SpinUntil(() => result != null, TimeSpan.FromMinutes(1)), "no answer");
      Assert.Equal(RdTaskStatus.Faulted, result.Status);
      Assert.Contains("The profiling engine is not here: cannot profile CoreClrArgument", result.Error.ReasonMessage);
      Assert.Equal(ProfileType.Performance, scheduler.OnIde(() => host.CurrentExecutorType.Value));
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(30_000)) backend.Kill(true);
    }
  }

  // The IDE's attach dialog: the backend lists the .NET processes of this machine (the backend's
  // own among them, with its runtime and its user; this test's own with its attach configurations),
  // and, asked for them, the native ones too; attaching with
  // the sampling configuration builds an attach configuration for the process and starts a session,
  // which reaches the profiling engine; the engine is not here, so the IDE gets its refusal.
  [Fact]
  public void AttachingToAListedProcessReachesTheEngine()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    DotProfilingConfigurationsHost host = null;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => host = solution.GetDotProfilingConfigurationsHost());
    using var backend = Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port,
      Directory.CreateTempSubdirectory("attach-solution-").FullName })!;
    try
    {
      ConfigurationView sampling = null;
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => host != null && (sampling = host.AllAttachConfigurations.Maybe.ValueOrDefault?.Find(v => v.Name == "Configurations_Templates_Sampling")) != null),
        TimeSpan.FromMinutes(2)), "the attach configurations are not listed");
      RdTaskResult<List<AttachProcessInfo>> listed = null;
      scheduler.Queue(() => host.UpdateProcessesListRequest.Start(lifetime, false).Result.Advise(lifetime, r => listed = r));
      Assert.True(SpinWait.SpinUntil(() => listed != null, TimeSpan.FromMinutes(1)), "no process list");
      var own = Assert.Single(listed.Unwrap(), p => p.Pid == backend.Id);
      Assert.Equal((Runtime.Net, Environment.UserName), (own.Runtime, own.UserName));
      Assert.EndsWith("/" + Environment.Version, own.RuntimeDescription);
      Assert.Contains(sampling.Id, Assert.Single(listed.Unwrap(), p => p.Pid == Environment.ProcessId).Configurations);
      RdTaskResult<List<AttachProcessInfo>> withNative = null;
      scheduler.Queue(() => host.UpdateProcessesListRequest.Start(lifetime, true).Result.Advise(lifetime, r => withNative = r));
      Assert.True(SpinWait.SpinUntil(() => withNative != null, TimeSpan.FromMinutes(1)), "no process list with native ones");
      Assert.Contains(withNative.Unwrap(), p => p.Runtime == Runtime.Native);

      RdTaskResult<Unit> attached = null;
      scheduler.Queue(() => host.AttachRequestCall.Start(lifetime, new DotAttachRequest(backend.Id, sampling)).Result.Advise(lifetime, r => attached = r));
      Assert.True(SpinWait.SpinUntil(() => attached != null, TimeSpan.FromMinutes(1)), "no answer");
      Assert.Equal(RdTaskStatus.Faulted, attached.Status);
      Assert.Contains("The profiling engine is not here: cannot profile AttachArgument", attached.Error.ReasonMessage);
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(30_000)) backend.Kill(true);
    }
  }

  // The profiler's alerts: the shell's alert component asks the IDE to show a message box with
  // the buttons asked for and tells which one the user pressed.
  [Fact]
  public void AnAlertAsksTheIdeAndTellsItsAnswer()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    RdMessageBoxModel shown = null;
    scheduler.Queue(() => ((IRdEndpoint<RdMessageBoxModel, RdMessageBoxResponse>)new MessageBoxModel(lifetime, protocol).MessageBox).SetSync(box => { shown = box; return RdMessageBoxResponse.No; }));
    var (container, _) = BackendPluginsTests.ComposeShell(lifetime, wire.Port);

    var answer = container.GetComponent<IAlertUser>().Alert("Stop profiling?", MessageBoxFlags.MB_YESNO);

    Assert.Equal(DialogBoxCommandId.No, answer);
    Assert.Equal(("Stop profiling?", RdMessageBoxType.YesNo), (shown.Message, shown.Type));

    // Yes/No/Cancel holds the Ok/Cancel bit: its box still offers Yes and No.
    container.GetComponent<IAlertUser>().Alert("Save the snapshot?", MessageBoxFlags.MB_YESNOCANCEL);
    Assert.Equal(RdMessageBoxType.YesNoCancel, shown.Type);

    // An alert that does not wait tells the answer to its callback.
    DialogBoxCommandId? later = null;
    container.GetComponent<IAlertUser>().AlertAsync("Stop profiling?", MbButton.MB_YESNO, default, r => later = r);
    Assert.True(SpinWait.SpinUntil(() => { JetDispatcher.PumpMessagesOnce(); return later != null; }, TimeSpan.FromSeconds(30)), "no answer");
    Assert.Equal(DialogBoxCommandId.No, later);
  }

  // The profilers' sessions in the backend's shell: the plug-in turns on the zones of the sessions
  // and of the recent snapshots' store, and the shell's tracker builder makes the tracker of a
  // session's folder over that store.
  [Fact]
  public void TheShellBuildsTheTrackerOfASessionFolder()
  {
    using var definition = Lifetime.Define();
    var (container, configurations) = BackendPluginsTests.ComposeShell(definition.Lifetime, 1);
    Assert.True(configurations.IsActive(typeof(IViewerOpenerZone)));
    var folder = SessionsUtil.CreateSessionDirectory(FileSystemPath.Parse(Directory.CreateTempSubdirectory("sessions-").FullName));

    Assert.NotNull(container.GetComponent<CurrentSessionTrackerBuilder>().Build(folder));
  }

  // An AI agent's question about a snapshot, from the IDE: the backend's SDK model starts the SDK
  // daemon beside it on the first request, to forward the question to; here the daemon ends before
  // it connects, and the IDE gets the failure result that names the command, not a fault.
  [Fact]
  public void ASnapshotQueryIsForwardedToTheSdkDaemon()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    (DotProfilingConfigurationsHost host, DotTraceSdkModel sdk) models = default;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => models = (solution.GetDotProfilingConfigurationsHost(), solution.GetDotTraceSdkModel()));
    using var backend = Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port,
      Directory.CreateTempSubdirectory("sdk-solution-").FullName })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => models.host != null && models.host.CanStartProfiling.Value), TimeSpan.FromMinutes(2)), "the solution is not open");
      var none = new List<string>();
      var filters = new DotTraceSdkFilterParams("time", null, null, none, none, none, none, none, none, none, none, none, null, null);
      RdTaskResult<DotTraceSdkResult> result = null;
      scheduler.Queue(() => models.sdk.GetSnapshotInfo.Start(lifetime, new DotTraceSdkInfoArgs("/tmp/app.dtp", "any-stamp", "json", filters))
        .Result.Advise(lifetime, r => result = r));

      Assert.True(SpinWait.SpinUntil(() => result != null, TimeSpan.FromMinutes(2)), "no answer");
      var answer = result.Unwrap();
      Assert.False(answer.Success);
      Assert.Equal("", answer.Output);
      Assert.Equal("dotTrace SDK 'GetSnapshotInfo' failed: dotTrace SDK daemon failed to start", answer.Error);
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(30_000)) backend.Kill(true);
    }
  }

  // The AI tools' sessions over a snapshot, from the IDE: the backend opens a session over the
  // snapshot and answers with its id; the session's call tree awaits the snapshot's opening, which
  // reaches the profiling engine; the engine knows no snapshot format here, so the IDE gets its
  // refusal. Closing the session ends it once.
  [Fact]
  public void AnAiSessionOverASnapshotReachesTheEngine()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    (DotProfilingConfigurationsHost host, DotTraceAiModel ai) models = default;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => models = (solution.GetDotProfilingConfigurationsHost(), solution.GetDotTraceAiModel()));
    var folder = Directory.CreateTempSubdirectory("ai-solution-").FullName;
    using var backend = Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port, folder })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => models.host != null && models.host.CanStartProfiling.Value), TimeSpan.FromMinutes(2)), "the solution is not open");
      RdTaskResult<SdkSession> opened = null;
      scheduler.Queue(() => models.ai.OpenSession.Start(lifetime, new OpenSnapshotAiArgs(Path.Combine(folder, "app.dtp"))).Result.Advise(lifetime, r => opened = r));
      Assert.True(SpinWait.SpinUntil(() => opened != null, TimeSpan.FromMinutes(1)), "no session");
      var session = opened.Unwrap();

      RdTaskResult<string> tree = null;
      scheduler.Queue(() => models.ai.GetInitialCallTree.Start(lifetime, session).Result.Advise(lifetime, r => tree = r));
      Assert.True(SpinWait.SpinUntil(() => tree != null, TimeSpan.FromMinutes(1)), "no call tree");
      Assert.Equal(RdTaskStatus.Faulted, tree.Status);
      Assert.Equal("OpenSnapshotUtil_UnsupportedFormat", tree.Error.ReasonMessage);

      var closed = new List<bool>();
      scheduler.Queue(() => models.ai.CloseSession.Start(lifetime, session).Result.Advise(lifetime, r => closed.Add(r.Unwrap())));
      scheduler.Queue(() => models.ai.CloseSession.Start(lifetime, session).Result.Advise(lifetime, r => closed.Add(r.Unwrap())));
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => closed.Count == 2), TimeSpan.FromMinutes(1)), "not closed");
      Assert.Equal(new[] { true, false }, scheduler.OnIde(() => closed.ToArray()));
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(30_000)) backend.Kill(true);
    }
  }
}
