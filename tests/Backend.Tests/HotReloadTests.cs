using System;
using System.IO;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using Xunit;

public class HotReloadTests
{
  // The IDE asks whether a project's configuration supports hot reload when it runs without the
  // debugger: a .NET 6 or later project that is not optimized does, an optimized one does not; the
  // IDE sees the hot reload settings' values.
  [Fact]
  public void AnswersWhetherAProjectConfigurationSupportsHotReload()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    foreach (var (name, optimize) in new[] { ("Debuggable", "false"), ("Optimized", "true") })
    {
      Directory.CreateDirectory(Path.Combine(folder, name));
      File.WriteAllText(Path.Combine(folder, name, name + ".csproj"),
        $"<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework><Optimize>{optimize}</Optimize></PropertyGroup></Project>");
    }
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => ideSolution = solution);
    BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, TimeSpan.FromSeconds(30));

    var hotReload = ideSolution.GetHotReloadModel();
    Assert.True(ProjectTemplatesTests.Call(scheduler, hotReload.CheckProjectConfigRuntimeHotReload, new HotReloadSupportedInfo("Debuggable", "net10.0")));
    Assert.False(ProjectTemplatesTests.Call(scheduler, hotReload.CheckProjectConfigRuntimeHotReload, new HotReloadSupportedInfo("Optimized", "net10.0")));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => hotReload.RuntimeHotReloadEnabled.Maybe.HasValue), TimeSpan.FromSeconds(10));
    Assert.True(scheduler.OnIde(() => hotReload.RuntimeHotReloadEnabled.Value));
  }

  // Hot reload hooks the entry point of the built application: its type, method and parameter types
  // are read from the assembly's metadata (here the backend host's).
  [Fact]
  public void ReadsTheEntryPointOfABuiltApplication()
  {
    var assembly = typeof(Program).Assembly.Location;
    var entryPoint = JetBrains.Debugger.Host.EntryPoints.DebuggerEntryPointUtil.GetEntryPoint(JetBrains.Util.VirtualFileSystemPath.Parse(assembly, JetBrains.Util.InteractionContext.Local));

    Assert.Equal(typeof(Program).FullName, entryPoint.TypeName);
    Assert.Equal("Main", entryPoint.MethodName);
    Assert.Equal(new[] { "System.String[]" }, entryPoint.ParameterTypes);
    Assert.Null(JetBrains.Debugger.Host.EntryPoints.DebuggerEntryPointUtil.GetEntryPoint(JetBrains.Util.VirtualFileSystemPath.Parse(typeof(Xunit.Assert).Assembly.Location, JetBrains.Util.InteractionContext.Local)));
  }

  // XAML hot reload: the IDE opens a hot reload session for a project it runs; the backend answers
  // what the agent hooks, and no hooks where no provider takes the project (the WPF one takes a WPF
  // project only where the IDE runs on Windows).
  [Fact]
  public void AnswersAHotReloadSessionWithNoHooksWhereNoProviderTakesTheProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "App"));
    File.WriteAllText(Path.Combine(folder, "App", "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>WinExe</OutputType><TargetFramework>net10.0-windows</TargetFramework><UseWPF>true</UseWPF></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>()
      .GetIdByItem(System.Linq.Enumerable.Single(solution.GetAllProjects()));
    var session = new RdHotReloadSession(projectId, RdHotReloadSessionProvider.XamlWindows, 0);

    scheduler.Queue(() => ideSolution.GetDebuggerHotReloadModel().Sessions[1] = session);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => session.Info.Maybe.HasValue), TimeSpan.FromSeconds(10));
    var info = scheduler.OnIde(() => session.Info.Maybe);
    Assert.True(info.HasValue);
    Assert.Null(info.Value.Info);
  }

  // Xamarin hot reload of a Mac app: the Mac provider takes a MAUI project for macOS and the session
  // gets the application's main method as the entry point the agent hooks, with the agent's assemblies.
  [Fact]
  public void AnswersAMacHotReloadSessionWithTheApplicationsMain()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "MacApp"));
    File.WriteAllText(Path.Combine(folder, "MacApp", "MacApp.csproj"),
      "<Project><PropertyGroup><UseMaui>true</UseMaui><TargetFrameworks>net10.0-macos</TargetFrameworks></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>()
      .GetIdByItem(System.Linq.Enumerable.Single(solution.GetAllProjects()));
    var session = new RdHotReloadSession(projectId, RdHotReloadSessionProvider.XamarinHotReload, 0);

    scheduler.Queue(() => ideSolution.GetDebuggerHotReloadModel().Sessions[1] = session);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => session.Info.Maybe.HasValue), TimeSpan.FromSeconds(10));
    var info = scheduler.OnIde(() => session.Info.Value);
    var entryPoint = Assert.Single(info.Info.EntryPoint);
    Assert.Equal(("AppKit.NSApplication", "Main"), (entryPoint.TypeName, entryPoint.MethodName));
    Assert.Equal(4, info.Info.AgentPath.Count);
  }

  // Before a XAML file is reloaded its document is checked once the code model and the analysis are
  // done with it: well-formed markup is handed on with its text, markup with errors is refused.
  [Fact]
  public void ValidatesAXamlDocumentBeforeItIsReloaded()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><None Include=\"Good.xaml\" /><None Include=\"Bad.xaml\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Good.xaml"), "<Window xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Grid /></Window>");
    File.WriteAllText(Path.Combine(folder, "Bad.xaml"), "<Window xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Grid></Window>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = System.Linq.Enumerable.Single(solution.GetAllProjects());
    var validator = solution.GetComponent<JetBrains.Rider.Backend.Features.HotReload.XamlHotReloadValidator>();

    string Validate(string name)
    {
      var file = System.Linq.Enumerable.Single(JetBrains.ProjectModel.ProjectItemsEx.GetAllProjectFiles(project, f => f.Name == name));
      var document = solution.GetComponent<JetBrains.DocumentManagers.DocumentManager>().GetOrCreateDocument(file);
      string outcome = null;
      validator.ValidateBeforeReload(definition.Lifetime, document, text => outcome = text, () => outcome = "errors");
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => outcome == null, TimeSpan.FromSeconds(20));
      return outcome;
    }

    Assert.Equal(File.ReadAllText(Path.Combine(folder, "Good.xaml")), Validate("Good.xaml"));
    Assert.Equal("errors", Validate("Bad.xaml"));
  }

  // The IDE's options dialog asks for the hot reload page: it shows the check boxes of the hot
  // reload settings, with this platform's note on the debugger's ones.
  [Fact]
  public void TheHotReloadPageShowsItsCheckBoxes()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    SettingsViewModel model = null;
    scheduler.Queue(() => model = new SettingsViewModel(lifetime, protocol));
    BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    OptionsPageInfo body = null;
    scheduler.Queue(() =>
    {
      var dialog = new OptionsDialog(null);
      model.OptionsDialog.Value = dialog;
      var page = new LoadedOptionsPage();
      page.Body.Advise(lifetime, value => body = value);
      dialog.LoadedPages[new PageId("HotReloadSettings")] = page;
    });
    // The controls reach the IDE after the page's body, on the IDE's thread; the link comes last.
    var content = "";
    JetBrains.Threading.JetDispatcher.RunOrSleep(() =>
    {
      scheduler.Queue(() => content = body?.Content.ToString() ?? "");
      return !content.Contains("HowItWorks_Text");
    }, TimeSpan.FromSeconds(30));
    Assert.StartsWith(nameof(BeSimpleOptionsPageContent), content);
    Assert.Contains("EnableHotReloadWhenDebugging_Text", content);
    Assert.Contains("AutomaticallyApplyChangesOnStepAndResume_Text", content);
    Assert.Contains("EnableHotReloadWhenRunningWithoutDebugging_Text", content);
    Assert.Contains("EnableXAMLHotReloadForXamarinForms_Text", content);
    Assert.Contains("Net8AndLater_Text", content);
  }
}
