using System;
using System.IO;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Rider.Roslyn.Model;
using JetBrains.Roslyn.Host;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Rider.Roslyn.Host.Analyzers;
using JetBrains.Rider.Roslyn.Host.ErrorsReporting;
using JetBrains.Roslyn.Host.Integration.Analyzers;
using JetBrains.Roslyn.Host.Integration.Monitor;
using JetBrains.Roslyn.Host.Integration.Settings;
using JetBrains.Roslyn.Host.Models;
using Xunit;

public class RoslynHostTests
{
  // During hot reload the visible document is analysed for rude edits, or by the worker's
  // analyzers where the settings turn them on; otherwise the platform's choice stands.
  [Fact]
  public void ChoosesTheAnalyzersOfACodeAnalysis()
  {
    var settings = new RoslynEnabledInSettings();
    var hotReload = new RoslynHotReloadStatus();
    var service = new RiderRoslynAnalyzersKindService(settings, hotReload);

    Assert.Null(service.GetAnalyzersKind(DaemonProcessKind.VISIBLE_DOCUMENT));
    hotReload.HotReloadIsActive.Value = true;
    Assert.Equal(AnalyzersKind.RudeEdits, service.GetAnalyzersKind(DaemonProcessKind.VISIBLE_DOCUMENT));
    Assert.Null(service.GetAnalyzersKind(DaemonProcessKind.OTHER));
    settings.EnabledInSettings.Value = true;
    Assert.Equal(AnalyzersKind.RoslynAnalyzers, service.GetAnalyzersKind(DaemonProcessKind.VISIBLE_DOCUMENT));
  }

  // The worker's failures become errors of the IDE's problems view; a failed compilation offers
  // the worker's restart, and a third-party error of a cause it does not know is refused.
  [Fact]
  public void ReportsTheWorkersFailures()
  {
    var failure = new RoslynCompilationFailureDiagnostic("App", "boom");
    Assert.Equal((DiagnosticAttentionKind.Error, "boom"), (failure.AttentionKind, failure.PresentableText));
    Assert.Equal("RoslynRebootAction", Assert.IsType<JetBrains.Rider.Model.RdProblemsViewAction>(Assert.IsType<JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic.RiderDiagnosticAction>(Assert.Single(failure.Actions)).Action).Id);

    var loading = new RoslynThirdPartyDiagnostic(new RdThirdPartyError(RdThirdPartyErrorCause.AssemblyLoadingError, "Analyzer.dll", "not found", "at ..."));
    Assert.Equal("not found" + Environment.NewLine + Environment.NewLine + "at ...", loading.PresentableText);
    Assert.Empty(loading.Actions);
    Assert.Throws<ArgumentOutOfRangeException>(() => new RoslynThirdPartyDiagnostic(new RdThirdPartyError((RdThirdPartyErrorCause)7, "x", "y", "z")));
  }

  // The IDE asks the backend of an open solution to restart the analyzer worker: the worker's host
  // begins a new session of the worker, which ends the one before.
  [Fact]
  public void RestartsTheWorkerWhenTheIdeAsks()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    SolutionModel ide = null;
    scheduler.Queue(() => ide = new SolutionModel(lifetime, protocol));
    var (container, _) = BackendPluginsTests.ComposeShell(lifetime, wire.Port);
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(
      VirtualFileSystemPath.Parse(Directory.CreateTempSubdirectory("solution").FullName, InteractionContext.Local));
    var host = solution.GetComponent<RoslynWorkerHost>();
    host.StartProcess();
    var first = host.WorkerLifetime;

    JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => ide?.Solutions.Count != 1), TimeSpan.FromSeconds(30));
    scheduler.Queue(() => ((ISignal<Unit>)ide.Solutions.Values.Single().GetRoslynHostModel().RestartRoslynWorker).Fire(Unit.Instance));
    JetDispatcher.RunOrSleep(() => first.IsAlive, TimeSpan.FromSeconds(30));
    Assert.False(first.IsAlive);
    Assert.True(host.WorkerLifetime.IsAlive);
  }
}
