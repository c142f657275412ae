using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Rd.Text;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

// Each test starts a backend process; they share the machine's settings and log folders, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => shellModel.Connected.Value), TimeSpan.FromSeconds(60)), "the backend did not connect");
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      Assert.True(backend.WaitForExit(60_000), "the backend did not shut down");
      Assert.Equal(0, backend.ExitCode);
    }
    finally
    {
      if (!backend.HasExited) backend.Kill();
    }
  }

  // Starts the backend on a solution folder, with the IDE's models, and waits until the solution
  // is open and its documents are ready; the IDE's action then runs, and reads the IDE's models on
  // the protocol's thread (the scheduler it gets). Options are more arguments of the backend's command line.
  internal static T WithOpenSolution<T>(string folder, Func<Solution, IScheduler, T> ide, params string[] options) =>
    WithOpenSolution(folder, (_, solution, scheduler) => ide(solution, scheduler), options);

  // The same, with the IDE's shell model for the IDE's action.
  internal static T WithOpenSolution<T>(string folder, Func<RdShellModel, Solution, IScheduler, T> ide, params string[] options)
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ready = null;
    solutionModel.Solutions.View(lifetime, (solutionLifetime, _, solution) =>
    {
      solution.DocumentsOperationModel.IsReady.WhenTrue(solutionLifetime, _ => ready = solution);
      // The IDE answers the file system's sync, which the solution's later load tasks wait for.
      solution.GetFileSystemModel().SyncRequest.Advise(solutionLifetime, request => ((ISignal<JetBrains.Core.Unit>)request?.Ready)?.Fire(JetBrains.Core.Unit.Instance));
    });
    using var backend = Process.Start("dotnet", new[] { HostDll, "/Port=" + wire.Port, folder }.Concat(options))!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => ready != null, TimeSpan.FromSeconds(60)), "the backend did not open the solution");
      return ide(shellModel, ready, scheduler);
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      if (!backend.WaitForExit(60_000)) backend.Kill();
    }
  }

  // Started with a solution folder, the backend opens it and publishes it to the IDE, with the
  // solution's diagnostic folders.
  [Fact]
  public void OpensTheSolutionFolderOfItsCommandLine()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var paths = WithOpenSolution(folder, (solution, scheduler) =>
    {
      var specialPaths = solution.GetDiagnosticsModel().SpecialPaths;
      SpinWait.SpinUntil(() => scheduler.OnIde(() => specialPaths.ContainsKey("SolutionCacheFolder")), TimeSpan.FromSeconds(10));
      return scheduler.OnIde(() => specialPaths.Keys.ToList());
    });
    Assert.Contains("SolutionCacheFolder", paths);
    Assert.Contains("JetLogs", paths);
  }

  // A document that the IDE opens gets a backend document, which follows the IDE's edits: asked to
  // compare, the backend answers with the edited text.
  [Fact]
  public void FollowsTheIdesEditsOfAnOpenDocument()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    var text = WithOpenSolution(folder, (solution, scheduler) =>
    {
      var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(), false);
      scheduler.Queue(() =>
      {
        solution.DocumentsOperationModel.Documents.Add(new RdFileDocumentId(Path.Combine(folder, "A.cs")), document);
        document.Text.Reset("class A {}");
        document.Text.Fire(new RdTextChange(RdTextChangeKind.Insert, 0, "", "// ", 13));
      });
      SpinWait.SpinUntil(() => document.IsBound, TimeSpan.FromSeconds(10));
      // The backend applies the edits as they come through the protocol: ask until they are in.
      var backendText = "";
      SpinWait.SpinUntil(() => (backendText = ((JetBrains.Rd.Tasks.IRdCall<string, string>)document.CompareAllTextTask).Sync("// class A {}")) == "// class A {}", TimeSpan.FromSeconds(10));
      return backendText;
    });
    Assert.Equal("// class A {}", text);
  }

  // A folder with a project, opened: the project model reads the project through MSBuild's
  // evaluation, and the IDE's project view shows it under the solution, with the user secrets id
  // that the web extension adds from the evaluated properties.
  [Fact]
  public void ShowsTheProjectsOfTheOpenedFolderInTheProjectView()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Lib"));
    File.WriteAllText(Path.Combine(folder, "Lib", "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework><UserSecretsId>lib-secrets</UserSecretsId></PropertyGroup></Project>");
    var items = WithOpenSolution(folder, (solution, scheduler) =>
    {
      var view = solution.GetProjectModelView().Items;
      SpinWait.SpinUntil(() => scheduler.OnIde(() => view.Count == 2), TimeSpan.FromSeconds(30));
      return scheduler.OnIde(() => view.ToDictionary(item => item.Key, item => item.Value));
    });
    var solutionItem = Assert.Single(items, item => item.Value.ParentId == 0);
    var project = Assert.Single(items, item => item.Value.ParentId == solutionItem.Key).Value;
    Assert.Equal("Lib", project.Name);
    Assert.Equal(Path.Combine(folder, "Lib", "Lib.csproj"), project.Location);
    Assert.Contains(new RdProjectUserData("UserSecretsId", "lib-secrets"), project.UserData);
  }

  // A folder with a console project, opened: the project model reads the project through MSBuild's
  // evaluation, and the IDE's model lists it as a runnable .NET project, run by its build's app host
  // from the build's output folder.
  [Fact]
  public void PublishesTheRunnableProjectsOfTheOpenedFolder()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var projects = WithOpenSolution(folder, (solution, scheduler) =>
    {
      var runnable = solution.GetRunnableProjectsModel().Projects;
      SpinWait.SpinUntil(() => scheduler.OnIde(() => runnable.HasValue && runnable.Value != null), TimeSpan.FromSeconds(30));
      return scheduler.OnIde(() => runnable.Value);
    });
    var project = Assert.Single(projects);
    Assert.Equal("App", project.Name);
    Assert.Equal(RunnableProjectKind.NetCoreApp, project.Kind);
    var output = Assert.Single(project.ProjectOutputs);
    Assert.Equal(folder + "/bin/Debug/net10.0/App", output.ExePath);
    Assert.Equal(folder + "/bin/Debug/net10.0", output.WorkingDirectory);
    Assert.Equal(".NET 10.0", output.Tfm!.PresentableName);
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
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => shellModel.Initialized.Value), TimeSpan.FromSeconds(60)), "the backend did not initialize");
      Assert.Contains(Environment.Version.ToString(), scheduler.OnIde(() => shellModel.BackendRuntime.Value));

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

  // A setting that the IDE changes is written to the settings folder and read by the next start:
  // the VCX filters that the IDE turned on come back on.
  [Fact]
  public void KeepsTheIdesSettingsForTheNextStart()
  {
    var settingsFolder = Directory.CreateTempSubdirectory("settings").FullName;
    bool Start(Action<RdShellModel> withIde)
    {
      using var definition = Lifetime.Define();
      var lifetime = definition.Lifetime;
      var scheduler = JetBrains.Collections.Viewable.SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
      var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
      var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
      var shellModel = new RdShellModel(lifetime, protocol);
      var start = new ProcessStartInfo("dotnet", new[] { HostDll, "/Port=" + wire.Port }) { Environment = { ["MELBETRA_HOST_CONFIG_DIR"] = settingsFolder } };
      using var backend = Process.Start(start)!;
      try
      {
        Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => shellModel.Initialized.Value), TimeSpan.FromSeconds(60)), "the backend did not initialize");
        var filters = scheduler.OnIde(() => shellModel.VcxFilters.Value);
        scheduler.Queue(() => withIde(shellModel));
        return filters;
      }
      finally
      {
        scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
        if (!backend.WaitForExit(60_000)) backend.Kill();
      }
    }

    Assert.False(Start(model => model.VcxFilters.Value = true));
    Assert.True(Start(_ => { }));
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

  // Composes the shell as the host does and opens the folder as its solution (after what the
  // shell's user did first, if given).
  internal static (ProductConfigurations, ComponentContainer, ISolution) OpenInProcess(Lifetime lifetime, string folder, int port = 1, Action<ComponentContainer> beforeOpening = null)
  {
    var (container, configurations) = Program.ComposeShell(lifetime, new[] { "/Port=" + port });
    beforeOpening?.Invoke(container);
    return (configurations, container, container.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(folder, InteractionContext.Local)));
  }

  // Composed as the host composes the shell, every shell and environment component of the built
  // backend that its zones allow is created (but those that a plug-in's component replaces); a solution folder opened then has every solution
  // component created, and the terminated shell disposes them.
  [Fact]
  public void CreatesEveryShellAndSolutionComponentOfTheBackend()
  {
    var definition = Lifetime.Define();
    var (configurations, container, solution) = OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);

    bool Marked(Type type, Type attribute) => type.IsDefined(attribute, false) && configurations.IsAllowed(type);
    var backendTypes = typeof(RiderMain).Assembly.GetTypes();
    var shellComponents = backendTypes.Where(t => Marked(t, typeof(JetBrains.Application.ShellComponentAttribute)) || Marked(t, typeof(EnvironmentComponentAttribute))).ToList();
    var solutionComponents = backendTypes.Where(t => Marked(t, typeof(SolutionComponentAttribute)) || Marked(t, typeof(SolutionInstanceComponentAttribute))).ToList();
    Assert.NotEmpty(shellComponents);
    Assert.NotEmpty(solutionComponents);
    var replaced = configurations.Types.Where(configurations.IsAllowed).SelectMany(t => t.GetInterfaces())
      .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHideImplementation<>)).Select(i => i.GetGenericArguments()[0]).ToHashSet();
    foreach (var type in shellComponents.Where(t => !replaced.Contains(t))) Assert.Single(container.GetComponents(type));
    foreach (var type in solutionComponents.Where(t => !replaced.Contains(t))) Assert.Single(solution.GetComponents(type));
    definition.Terminate();
  }

  // Builds the folder's one project through the solution's builder of a backend composed in this
  // process, as a build request of the IDE runs (the IDE saves its editors when the builder asks),
  // and answers the finished request.
  private static SolutionBuilderRequest Build(string folder, string program)
  {
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Program.cs"), program);
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    solutionModel.Solutions.View(lifetime, (_, _, ideSolution) =>
      ((JetBrains.Rd.Tasks.RdCall<bool, JetBrains.Core.Unit>)ideSolution.GetRiderProjectDocumentOperationModel().SaveAllEditorsAfterBackendSync).SetSync(_ => JetBrains.Core.Unit.Instance));
    var (_, _, solution) = OpenInProcess(lifetime, folder, wire.Port);
    var builder = solution.GetComponent<ISolutionBuilder>();
    var request = builder.CreateBuildRequest(BuildSessionTarget.Build, null, SolutionBuilderRequestSilentMode.None);
    builder.ExecuteBuildRequest(request);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => request.State.Value != BuildRunState.FINISHED, TimeSpan.FromMinutes(3));
    Assert.Equal(BuildRunState.FINISHED, request.State.Value);
    return request;
  }

  // A build request of the opened folder's project runs through the solution builder and the build
  // host (the SDK's `dotnet build`): it finishes without errors and the project's program is written.
  [Fact]
  public void BuildsTheProjectOfTheOpenedFolder()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var request = Build(folder, "System.Console.WriteLine(\"Hi\");");
    Assert.False(request.HasErrors.Value);
    Assert.True(File.Exists(Path.Combine(folder, "bin/Debug/net10.0/App.dll")));
  }

  // A project that does not compile fails its build: the request and its project have errors, and
  // the compiler's error is in the build's output as an error.
  [Fact]
  public void ReportsTheErrorsOfAFailedBuild()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var request = Build(folder, "System.Console.WriteLine(undefined);");
    Assert.True(request.HasErrors.Value);
    Assert.True(Assert.Single(request.Projects).HasErrors.Value);
    Assert.Contains(request.Output, line => line.Kind == JetBrains.Platform.BuildEvents.OutputKind.Error && line.Message.Contains("CS0103"));
  }

  // The Dockerfile that the backend writes for a console project of the opened folder: the runtime
  // and SDK images of its framework, and the project files it and the project it references copy
  // before the restore.
  [Fact]
  public void GeneratesTheDockerfileOfAConsoleProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "App"));
    Directory.CreateDirectory(Path.Combine(folder, "Lib"));
    File.WriteAllText(Path.Combine(folder, "App", "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><ProjectReference Include=\"..\\Lib\\Lib.csproj\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Lib", "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = OpenInProcess(definition.Lifetime, folder);
    var app = solution.GetAllProjects().Single(p => p.Name == "App");
    var generator = solution.GetComponent<JetBrains.Rider.Backend.Features.Docker.Generation.DefaultDotNetProjectDockerfileContentGenerator>();
    var projectType = JetBrains.Rider.Backend.Features.Docker.Generation.DockerProjectTypeEx.TryGet(app);
    Assert.Equal(JetBrains.Rider.Backend.Features.Docker.Generation.DockerProjectType.Console, projectType);
    var dockerfile = generator.Generate(app, app.TargetFrameworkIds.Single(), projectType, solution.SolutionDirectory);
    Assert.Contains("FROM mcr.microsoft.com/dotnet/runtime:10.0 AS base", dockerfile);
    Assert.Contains("FROM mcr.microsoft.com/dotnet/sdk:10.0 AS build", dockerfile);
    Assert.Contains("COPY [\"App/App.csproj\", \"App/\"]", dockerfile);
    Assert.Contains("COPY [\"Lib/Lib.csproj\", \"Lib/\"]", dockerfile);
    Assert.Contains("RUN dotnet restore \"App/App.csproj\"", dockerfile);
    Assert.Contains("ENTRYPOINT [\"dotnet\", \"App.dll\"]", dockerfile);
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
