using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

public class BackendTests
{
  private static readonly string HostDll = Path.Combine(AppContext.BaseDirectory, "BackendHost.dll");

  // The backend, started through its host as the IDE starts it, connects to the IDE's port and
  // ends with 0 once the IDE asks it to shut down.
  [Fact]
  public void ConnectsAndShutsDownWhenAsked()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = JetBrains.Collections.Viewable.SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    using var backend = Process.Start("dotnet", new[] { HostDll, "/Port=" + wire.Port })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => shellModel.Connected.Value, TimeSpan.FromSeconds(60)), "the backend did not connect");
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      Assert.True(backend.WaitForExit(60_000), "the backend did not shut down");
      Assert.Equal(0, backend.ExitCode);
    }
    finally
    {
      if (!backend.HasExited) backend.Kill();
    }
  }

  // Started with a solution folder, the backend opens it and publishes it to the IDE, whose documents
  // the solution's document host then serves.
  [Fact]
  public void OpensTheSolutionFolderOfItsCommandLine()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = JetBrains.Collections.Viewable.SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    var ready = false;
    solutionModel.Solutions.View(lifetime, (solutionLifetime, _, solution) => solution.DocumentsOperationModel.IsReady.WhenTrue(solutionLifetime, _ => ready = true));
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    using var backend = Process.Start("dotnet", new[] { HostDll, "/Port=" + wire.Port, folder })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => ready, TimeSpan.FromSeconds(60)), "the backend did not open the solution");
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(60_000)) backend.Kill();
    }
  }

  // The shell's host answers the IDE: once started it says it is initialized and on which runtime
  // it runs, and it writes the environment's XML where the IDE asks.
  [Fact]
  public void AnalyzesTheEnvironmentWhenTheIdeAsks()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = JetBrains.Collections.Viewable.SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    using var backend = Process.Start("dotnet", new[] { HostDll, "/Port=" + wire.Port })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => shellModel.Initialized.Value, TimeSpan.FromSeconds(60)), "the backend did not initialize");
      Assert.Contains(Environment.Version.ToString(), shellModel.BackendRuntime.Value);

      var xml = Path.Combine(Directory.CreateTempSubdirectory("backend").FullName, "environment.xml");
      ((JetBrains.Rd.Tasks.IRdCall<string, JetBrains.Core.Unit>)shellModel.AnalyzeEnvironment).Sync(xml);
      Assert.NotEmpty(System.Xml.Linq.XDocument.Load(xml).Root!.Element("dotNetCoreRuntimes")!.Elements("dotNetCoreRuntime"));
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(60_000)) backend.Kill();
    }
  }

  // Without a port in its settings the shell protocol cannot be created: the start fails with 1.
  [Fact]
  public void FailsToStartWithoutAPort()
  {
    var start = new ProcessStartInfo("dotnet", new[] { HostDll }) { RedirectStandardError = true };
    using var backend = Process.Start(start)!;
    var error = backend.StandardError.ReadToEnd();
    Assert.True(backend.WaitForExit(60_000));
    Assert.Equal(1, backend.ExitCode);
    Assert.Contains("Port wasn't specified", error);
  }

  // Composed as the host composes the shell, every shell and environment component of the built
  // backend that its zones allow is created; a solution folder opened then has every solution
  // component created, and the terminated shell disposes them.
  [Fact]
  public void CreatesEveryShellAndSolutionComponentOfTheBackend()
  {
    var definition = Lifetime.Define();
    var container = new ComponentContainer(definition.Lifetime, "Test shell");
    container.Register(new ProductCommandLine(new[] { "/Port=1" }));
    var assemblies = new[] { typeof(RiderMain).Assembly, typeof(RdShellModel).Assembly, typeof(ComponentContainer).Assembly, typeof(RiderProtocolSolutionHost).Assembly };
    var configurations = new ProductConfigurations(assemblies, new[] { typeof(IRiderProductEnvironmentZone) }, container.CreateInstance);
    container.Register(configurations);
    var components = configurations.ComponentTypes(typeof(EnvironmentComponentAttribute), typeof(JetBrains.Application.ShellComponentAttribute)).ToList();
    container.RegisterTypes(components);
    container.RegisterTypes(configurations.ProtocolModelTypes(components));
    container.Compose();
    var folder = VirtualFileSystemPath.Parse(Directory.CreateTempSubdirectory("solution").FullName, InteractionContext.Local);
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(folder);

    bool Marked(Type type, Type attribute) => type.IsDefined(attribute, false) && configurations.IsAllowed(type);
    var backendTypes = typeof(RiderMain).Assembly.GetTypes();
    var shellComponents = backendTypes.Where(t => Marked(t, typeof(JetBrains.Application.ShellComponentAttribute)) || Marked(t, typeof(EnvironmentComponentAttribute))).ToList();
    var solutionComponents = backendTypes.Where(t => Marked(t, typeof(SolutionComponentAttribute))).ToList();
    Assert.NotEmpty(shellComponents);
    Assert.NotEmpty(solutionComponents);
    foreach (var type in shellComponents) Assert.Single(container.GetComponents(type));
    foreach (var type in solutionComponents) Assert.Single(solution.GetComponents(type));
    definition.Terminate();
  }

  // The backend's zone activators decide the running zones from the product's command line: the
  // feature zone always runs (with the model zone), the performance-testing zone only with
  // /PerfTests, and the performance-diagnostic mode only without /UnitTests.
  [Fact]
  public void ZoneActivatorsFollowTheCommandLine()
  {
    ProductConfigurations Configure(params string[] args)
    {
      using var definition = Lifetime.Define();
      var container = new ComponentContainer(definition.Lifetime, "Test");
      container.Register(new ProductCommandLine(args));
      var assemblies = new[] { typeof(RiderMain).Assembly, typeof(RdShellModel).Assembly, typeof(ComponentContainer).Assembly };
      return new ProductConfigurations(assemblies, new[] { typeof(IRiderProductEnvironmentZone) }, container.CreateInstance);
    }

    var plain = Configure();
    Assert.True(plain.IsActive(typeof(IRiderFeatureZone)));
    Assert.True(plain.IsActive(typeof(IRiderModelZone)));
    Assert.True(plain.IsActive(typeof(IPerformanceDiagnosticModeZone)));
    Assert.False(plain.IsActive(typeof(IPerfTestingZone)));
    Assert.True(plain.IsAllowed(typeof(RiderMain)));

    var testing = Configure("/PerfTests", "/UnitTests");
    Assert.True(testing.IsActive(typeof(IPerfTestingZone)));
    Assert.True(testing.IsActive(typeof(IInternalTestingZone)));
    Assert.False(testing.IsActive(typeof(IPerformanceDiagnosticModeZone)));
  }
}
