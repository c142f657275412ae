using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configurations;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

public class ProfilingIdeTests
{
  private static readonly Guid Sampling = Guid.Parse("770F9402-ABB1-4DDD-A7B6-85FC4C0F4E9E");

  // A configuration that the user adds, a default one that the user removes and the new order are
  // kept in the settings as what differs from the defaults, and the store reads them back.
  [Fact]
  public void ConfigurationsStoreKeepsTheUsersChanges()
  {
    using var definition = Lifetime.Define();
    var settings = new SettingsStore(new Optional<AnyProductSettingsLocation>(null));
    var store = new ConfigurationStoreManager(definition.Lifetime, settings);
    var defaults = store.AllConfigurations.Value;
    var template = ConfigurationsStore.Templates.First(t => t.NodeType == typeof(JetBrains.Profiler.Configurations.Windows.Tracing));
    var added = ConfigurationsStore.CreateConfigurationFromTemplate(template, Guid.NewGuid());
    added.Name.Value = "My tracing";

    var transaction = store.CreateTransaction(definition.Lifetime);
    transaction.AddConfiguration(added.ConfigurationId, added);
    transaction.RemoveConfiguration(new ConfigurationId(Sampling));
    transaction.UpdateAllAndCommit(transaction.AllConfigurations().Reverse().ToList());

    var read = new ConfigurationStoreManager(definition.Lifetime, settings).AllConfigurations.Value;
    Assert.Equal("My tracing", read[0].Name.Value);
    Assert.Equal(MeasureType.Tracing, Assert.IsType<PerformanceInfo>(read[0].Configuration.Info).MeasureType);
    Assert.DoesNotContain(read, e => e.ConfigurationId.Id == Sampling);
    Assert.Equal(defaults.Count, read.Count);
    Assert.Equal(defaults.Last().ConfigurationId, read[1].ConfigurationId);
    Assert.Null(store.SelectedMapProfile.Get(Runtime.Managed));
    Assert.Equal(Sampling, store.SelectedMapProfile.Get(Runtime.Core).Id);
  }

  // The IDE asks the backend to profile a run configuration with the sampling configuration: the
  // plug-in builds the profiling configuration and starts a session, which reaches the profiling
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
      Assert.True(SpinWait.SpinUntil(() => host != null && host.CanStartProfiling.Value, TimeSpan.FromMinutes(2)), "profiling cannot start");
      var program = Path.Combine(folder, "App.dll");
      var request = new DotProfileRequest(program, "--verbose", folder, false, new List<EnvironmentVariable> { new EnvironmentVariable("MODE", "test") },
        Runtime.Core, null, new ConfigurationView(new ConfigurationId(Sampling), "Sampling", ProfileType.Performance, null, true));
      RdTaskResult<Unit> result = null;
      scheduler.Queue(() => host.ProfileRequestCall.Start(lifetime, request).Result.Advise(lifetime, r => result = r));

      Assert.True(SpinWait.SpinUntil(() => result != null, TimeSpan.FromMinutes(1)), "no answer");
      Assert.Equal(RdTaskStatus.Faulted, result.Status);
      Assert.Contains("The profiling engine is not here: cannot profile CoreClrArgument", result.Error.ReasonMessage);
      Assert.Equal(ProfileType.Performance, host.CurrentExecutorType.Value);
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(30_000)) backend.Kill(true);
    }
  }
}
