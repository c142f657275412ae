using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Operations;
using NuGet.Frameworks;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Versioning;
using Xunit;

public class NuGetTests
{
  // A solution folder whose NuGet.Config names only a local folder of packages (Demo.Lib 1.2.3, which
  // depends on Demo.Dep 2.0.0) and a global packages folder of its own.
  private static string CreateSolution(string project = null)
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var feed = Directory.CreateDirectory(Path.Combine(folder, "feed")).FullName;
    void Pack(string id, string version, string description, params PackageDependency[] dependencies)
    {
      var builder = new PackageBuilder { Id = id, Version = NuGetVersion.Parse(version), Description = description, Authors = { "Demo" } };
      builder.DependencyGroups.Add(new PackageDependencyGroup(NuGetFramework.Parse("netstandard2.0"), dependencies));
      builder.AddFiles(folder, "NuGet.Config", "content");
      using var stream = File.Create(Path.Combine(feed, $"{id}.{version}.nupkg"));
      builder.Save(stream);
    }
    File.WriteAllText(Path.Combine(folder, "NuGet.Config"),
      $"<configuration><config><add key=\"globalPackagesFolder\" value=\"{Path.Combine(folder, "packages")}\" /></config>" +
      $"<packageSources><clear /><add key=\"demo\" value=\"{feed}\" /></packageSources></configuration>");
    Pack("Demo.Dep", "2.0.0", "A dependency.");
    Pack("Demo.Lib", "1.2.3", "A library to find.", new PackageDependency("Demo.Dep", VersionRange.Parse("2.0.0")));
    if (project != null) File.WriteAllText(Path.Combine(folder, "App.csproj"), project);
    return folder;
  }

  // Opens the folder in a backend composed in this process, with a test IDE on the protocol, and
  // hands the IDE's side of the opened solution and the backend's solution to the call.
  private void WithIde(string folder, System.Action<Lifetime, Solution, ISolution> call)
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = myIde = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    Solution ideSolution = null;
    new SolutionModel(lifetime, protocol).Solutions.View(lifetime, (_, _, opened) => ideSolution = opened);
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    Assert.True(SpinWait.SpinUntil(() => ideSolution != null, System.TimeSpan.FromSeconds(30)));
    call(lifetime, ideSolution, solution);
  }

  private IScheduler myIde;

  // The backend answers on its main thread, which is the test's thread: it runs while the answer is awaited.
  private static TRes Ask<TReq, TRes>(Lifetime lifetime, IRdEndpoint<TReq, TRes> call, TReq request, int seconds = 30)
  {
    var answer = ((IRdCall<TReq, TRes>)call).Start(lifetime, request).AsTask();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !answer.IsCompleted, System.TimeSpan.FromSeconds(seconds));
    return answer.Result;
  }

  private const string AppReferencingDemoLib = "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
    "<ItemGroup><PackageReference Include=\"Demo.Lib\" Version=\"1.2.3\" /></ItemGroup></Project>";

  // The NuGet tool window's search of the solution's package sources, here a folder of packages:
  // what it finds is what the tool window shows of a package.
  [Fact]
  public void SearchesALocalPackageFolder()
  {
    WithIde(CreateSolution(), (lifetime, ide, _) =>
    {
      var package = Assert.Single(Ask(lifetime, ide.GetNuGetHost().Search, new RdNuGetSearchRequest("Lib", false, 10)));
      Assert.Equal("Demo.Lib", package.Identity.Id);
      Assert.Equal("1.2.3", package.Identity.Version);
      Assert.Equal("A library to find.", package.Description);
      var dependency = Assert.Single(Assert.Single(package.DependencySets).Packages);
      Assert.Equal("Demo.Dep", dependency.Id);
      Assert.Equal("2.0.0", dependency.VersionRange!.Min);
    });
  }

  // The tool window restores the opened folder's project and asks for its packages: the one it
  // references, and the one it gets through it, each with the folder it is installed in.
  [Fact]
  public void ListsTheInstalledPackagesOfAProject()
  {
    var folder = CreateSolution(AppReferencingDemoLib);
    WithIde(folder, (lifetime, ide, _) =>
    {
      var host = ide.GetNuGetHost();
      var view = ide.GetProjectModelView().Items;
      Assert.True(Ask(lifetime, host.Restore, new RdNuGetRestoreRequest(RdNuGetNotificationMode.Data, RdNuGetRestoreStrategy.FromDotNet7), 120));
      Assert.True(SpinWait.SpinUntil(() => view.Count == 2, System.TimeSpan.FromSeconds(30)));
      var metadata = Ask(lifetime, host.InstalledPackages, view.Single(item => item.Value.Name == "App").Key);
      var direct = Assert.Single(metadata.Direct);
      Assert.Equal(new RdPackageIdentity("Demo.Lib", "1.2.3"), direct.Identity);
      Assert.Equal(new[] { Path.Combine(folder, "packages", "demo.lib", "1.2.3") }, direct.InstallationPaths);
      var transitive = Assert.Single(metadata.Transitive);
      Assert.Equal(new RdPackageIdentity("Demo.Dep", "2.0.0"), transitive.Identity);
      Assert.Equal(new RdPackageIdentity("Demo.Lib", "1.2.3"), Assert.Single(transitive.Origins));
    });
  }

  // After a restore, the project view's NuGet model of the project holds the package it references
  // and, through it, the one it gets.
  [Fact]
  public void ShowsThePackagesOfAProjectInTheProjectView()
  {
    WithIde(CreateSolution(AppReferencingDemoLib), (lifetime, ide, _) =>
    {
      var projects = ide.GetNuGetHost().NuGetProjectModel.Projects;
      Assert.True(Ask(lifetime, ide.GetNuGetHost().Restore, new RdNuGetRestoreRequest(RdNuGetNotificationMode.Data, RdNuGetRestoreStrategy.FromDotNet7), 120));
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !myIde.OnIde(() => projects.Values.Any(p => p.ImplicitReferences.Count > 0)), System.TimeSpan.FromSeconds(30));
      var project = Assert.Single(myIde.OnIde(() => projects.Values.ToList()));
      Assert.True(project.IsIntegrated);
      Assert.Equal("Demo.Lib", Assert.Single(project.References).Id);
      var implicitReference = Assert.Single(project.ImplicitReferences);
      Assert.Equal(("Demo.Dep", "Demo.Lib"), (implicitReference.Identity.Id, Assert.Single(implicitReference.Origins).Id));
    });
  }

  // After a restore, the package that the project references and that declares no license (Demo.Lib)
  // is a warning of the problems view, once its IDE side is initialized.
  [Fact]
  public void ReportsTheInstalledPackagesWithoutLicense()
  {
    WithIde(CreateSolution(AppReferencingDemoLib), (lifetime, ide, _) =>
    {
      var problems = new List<RdProblemsViewItemBase>();
      var model = ide.GetProblemsViewModel();
      model.ProblemsDiffs.Advise(lifetime, diffs => { lock (problems) problems.AddRange(diffs.SelectMany(d => d.Diff.ToAdd)); });
      model.Initialized.Value = true;
      Assert.True(Ask(lifetime, ide.GetNuGetHost().Restore, new RdNuGetRestoreRequest(RdNuGetNotificationMode.Data, RdNuGetRestoreStrategy.FromDotNet7), 120));
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => { lock (problems) return problems.Count == 0; }, System.TimeSpan.FromSeconds(30));
      lock (problems)
      {
        var item = Assert.Single(problems);
        Assert.Equal(RdProblemsViewItemAttentionKind.WARNING, item.AttentionKind);
        Assert.Contains("Unlicensed", item.Title);
      }
    });
  }

  // A package source whose vulnerability data names the version of Demo.Lib that the project
  // references: the package checker finds it and the problems view tells the IDE of it.
  [Fact]
  public void NotifiesOfAVulnerableInstalledPackage()
  {
    var folder = CreateSolution(AppReferencingDemoLib);
    using var feed = new System.Net.HttpListener();
    var root = $"http://127.0.0.1:{FreePort()}/";
    feed.Prefixes.Add(root);
    feed.Start();
    var documents = new Dictionary<string, string>
    {
      ["/index.json"] = $"{{\"version\":\"3.0.0\",\"resources\":[{{\"@id\":\"{root}vulnerabilities/index.json\",\"@type\":\"VulnerabilityInfo/6.7.0\"}}]}}",
      ["/vulnerabilities/index.json"] = $"[{{\"@name\":\"base\",\"@id\":\"{root}vulnerabilities/base.json\",\"@updated\":\"2024-01-01T00:00:00Z\"}}]",
      ["/vulnerabilities/base.json"] = "{\"demo.lib\":[{\"url\":\"https://advisories.invalid/demo-lib\",\"severity\":2,\"versions\":\"[1.0.0, 2.0.0)\"}]}"
    };
    System.Threading.Tasks.Task.Run(() =>
    {
      while (feed.IsListening)
      {
        var context = feed.GetContext();
        var body = System.Text.Encoding.UTF8.GetBytes(documents.GetValueOrDefault(context.Request.Url!.AbsolutePath, ""));
        context.Response.StatusCode = body.Length > 0 ? 200 : 404;
        context.Response.OutputStream.Write(body);
        context.Response.Close();
      }
    });
    var config = Path.Combine(folder, "NuGet.Config");
    File.WriteAllText(config, File.ReadAllText(config).Replace("</packageSources>", $"<add key=\"advisories\" value=\"{root}index.json\" allowInsecureConnections=\"true\" /></packageSources>"));
    WithIde(folder, (lifetime, ide, _) =>
    {
      RdProblemsViewNotificationModel notification = null;
      ide.GetProblemsViewModel().SendNotification.Advise(lifetime, sent => notification = sent);
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => notification == null, System.TimeSpan.FromSeconds(60));
      Assert.Equal(RdProblemsViewToolWindowId.Nuget, notification!.TabId);
      Assert.Equal(RdProblemsViewNotificationSeverity.critical, notification.Severity);
    });
  }

  private static int FreePort()
  {
    var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
    listener.Start();
    var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
    listener.Stop();
    return port;
  }

  // The IDE asks whether the opened folder's project has a package installed: at its exact version
  // for the project's framework, and at any version up to another.
  [Fact]
  public void AnswersWhetherAProjectHasAPackageInstalled()
  {
    var folder = CreateSolution(AppReferencingDemoLib);
    WithIde(folder, (lifetime, ide, _) =>
    {
      var checker = ide.GetRiderNuGetInstalledPackageCheckerHostModel();
      bool Installed(IRdEndpoint<RdNuGetIsPackageInstalledArgs, bool> call, string id, string version, string framework) =>
        Ask(lifetime, call, new RdNuGetIsPackageInstalledArgs(Path.Combine(folder, "App.csproj"), id, version, new RdTargetFrameworkInfo(framework, framework)));
      Assert.True(Installed(checker.IsExactPackageInstalled, "demo.lib", "1.2.3", "net10.0"));
      Assert.False(Installed(checker.IsExactPackageInstalled, "Demo.Lib", "1.2.4", "net10.0"));
      Assert.False(Installed(checker.IsExactPackageInstalled, "Demo.Lib", "1.2.3", "net8.0"));
      Assert.True(Installed(checker.IsAnyUntilPackageInstalled, "Demo.Lib", "2.0.0", "net10.0"));
      Assert.False(Installed(checker.IsAnyUntilPackageInstalled, "Demo.Lib", "1.0.0", "net10.0"));
    });
  }

  // The last project whose central package version a package uninstall leaves unused: the backend
  // asks the IDE whether to remove the version, and on the IDE's accept removes it from
  // Directory.Packages.props.
  [Fact]
  public void RemovesTheCentralVersionOfAnUninstalledPackage()
  {
    var folder = CreateSolution("<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><PackageReference Include=\"Demo.Lib\" /></ItemGroup></Project>");
    var props = Path.Combine(folder, "Directory.Packages.props");
    File.WriteAllText(props, "<Project><PropertyGroup><ManagePackageVersionsCentrally>true</ManagePackageVersionsCentrally></PropertyGroup>" +
      "<ItemGroup><PackageVersion Include=\"Demo.Lib\" Version=\"1.2.3\" /></ItemGroup></Project>");
    WithIde(folder, (lifetime, ide, solution) =>
    {
      RdNuGetRemovePackageVersionRequest asked = null;
      var nuGetOperator = ide.GetNuGetHost().NuGetOperator;
      nuGetOperator.RequestRemovePackageVersion.Advise(lifetime, request => nuGetOperator.RequestRemovePackageVersionAccept.Fire(asked = request));
      var uninstall = solution.GetComponent<NuGetOperator>().UninstallAsync(solution.GetAllProjects().Single(), "Demo.Lib");
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !uninstall.IsCompleted || File.ReadAllText(props).Contains("<PackageVersion"), System.TimeSpan.FromSeconds(60));
      uninstall.Wait();
      Assert.Equal("Demo.Lib", asked!.PackageId);
      Assert.DoesNotContain("Demo.Lib", File.ReadAllText(Path.Combine(folder, "App.csproj")));
      Assert.DoesNotContain("<PackageVersion", File.ReadAllText(props));
    });
  }

  // A package installed with two package sources named (the folder of packages and another) is one of
  // the project's installed packages, for the tool window, the installed-package check and the project
  // view's NuGet model; uninstalled, it is no longer.
  [Fact]
  public void InstallsAndUninstallsAPackageWithTwoSources()
  {
    var folder = CreateSolution("<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var config = Path.Combine(folder, "NuGet.Config");
    File.WriteAllText(config, File.ReadAllText(config).Replace("</packageSources>",
      $"<add key=\"other\" value=\"{Directory.CreateDirectory(Path.Combine(folder, "other")).FullName}\" /></packageSources>"));
    WithIde(folder, (lifetime, ide, solution) =>
    {
      var project = solution.GetAllProjects().Single();
      var view = ide.GetProjectModelView().Items;
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !myIde.OnIde(() => view.Values.Any(item => item.Name == "App")), System.TimeSpan.FromSeconds(30));
      var projectId = myIde.OnIde(() => view.Single(item => item.Value.Name == "App").Key);
      void Run(System.Threading.Tasks.Task operation)
      {
        JetBrains.Threading.JetDispatcher.RunOrSleep(() => !operation.IsCompleted, System.TimeSpan.FromSeconds(120));
        operation.Wait();
      }
      bool Installed() => Ask(lifetime, ide.GetRiderNuGetInstalledPackageCheckerHostModel().IsExactPackageInstalled,
        new RdNuGetIsPackageInstalledArgs(Path.Combine(folder, "App.csproj"), "Demo.Lib", "1.2.3", new RdTargetFrameworkInfo("net10.0", "net10.0")));

      Run(solution.GetComponent<JetBrains.Rider.Backend.Features.NuGet.RiderNuGetNativePackageManager>().InstallPackage(project, "Demo.Lib", "1.2.3"));
      var direct = Assert.Single(Ask(lifetime, ide.GetNuGetHost().InstalledPackages, projectId).Direct);
      Assert.Equal(new RdPackageIdentity("Demo.Lib", "1.2.3"), direct.Identity);
      Assert.True(Installed());
      var references = ide.GetNuGetHost().NuGetProjectModel.Projects;
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !myIde.OnIde(() => references.Values.Any(p => p.References.Count > 0)), System.TimeSpan.FromSeconds(30));
      Assert.Equal("Demo.Lib", Assert.Single(Assert.Single(myIde.OnIde(() => references.Values.ToList())).References).Id);

      Run(solution.GetComponent<NuGetOperator>().UninstallAsync(project, "Demo.Lib"));
      Assert.Empty(Ask(lifetime, ide.GetNuGetHost().InstalledPackages, projectId).Direct);
      Assert.False(Installed());
    });
  }

  // The NuGet options page in the IDE's options dialog offers the restore options' values; turning
  // off there the restore of missing packages turns off the restore on startup, which the design-time
  // build's restore follows.
  [Fact]
  public void TheOptionsPageTurnsOffTheRestoreOnStartup()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    SettingsViewModel model = null;
    scheduler.Queue(() => model = new SettingsViewModel(lifetime, protocol));
    // The settings of a folder of the test's own, where the restore options are left to NuGet.Config.
    var previous = System.Environment.GetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR");
    System.Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", Directory.CreateTempSubdirectory("settings").FullName);
    ISolution solution;
    try { (_, _, solution) = BackendTests.OpenInProcess(lifetime, CreateSolution(), wire.Port); }
    finally { System.Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", previous); }
    var startupRestore = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.NuGet.RiderNuGetStartupRestore>();
    var designTime = solution.GetComponent<JetBrains.Rider.Backend.Features.ProjectModel.MsBuild.RiderMsBuildRestoreDesignTimeManager>();
    System.Environment.SetEnvironmentVariable("rider.restore.design.time.build.enabled", "true");
    try
    {
      Assert.True(designTime.EnableRestoreDesignTimeBuild());
      OptionsPageInfo body = null;
      scheduler.Queue(() =>
      {
        var dialog = new OptionsDialog(null);
        model.OptionsDialog.Value = dialog;
        var page = new LoadedOptionsPage();
        page.Body.Advise(lifetime, value => body = value);
        dialog.LoadedPages[new PageId("RiderNuGetOptionsPage")] = page;
      });
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => body == null, System.TimeSpan.FromSeconds(30));
      var allowRestore = ((SimpleOptionsPageContent)body.Content).Options.OfType<ComboOptionItem>().First(o => o.PossibleValues.Value.Contains("FromNuGetConfig"));
      Assert.Equal(new[] { "FromNuGetConfig", "Enabled", "Disabled" }, allowRestore.PossibleValues.Value);
      scheduler.Queue(() => allowRestore.Value.Value = "Disabled");
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => startupRestore.RestorePackagesOnStartup, System.TimeSpan.FromSeconds(30));
      Assert.False(startupRestore.RestorePackagesOnStartup);
      Assert.False(designTime.EnableRestoreDesignTimeBuild());
    }
    finally
    {
      System.Environment.SetEnvironmentVariable("rider.restore.design.time.build.enabled", null);
    }
  }

  // A project that names its packages in packages.config is the NuGet project of the MSBuild host's
  // project system, named after the project: its installed packages are those that the file names.
  [Fact]
  public void ReadsThePackagesOfAPackagesConfigProject()
  {
    var folder = CreateSolution("<Project ToolsVersion=\"15.0\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">" +
      "<PropertyGroup><TargetFrameworkVersion>v4.8</TargetFrameworkVersion></PropertyGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "packages.config"), "<packages><package id=\"Demo.Lib\" version=\"1.2.3\" targetFramework=\"net48\" /></packages>");
    WithIde(folder, (_, _, solution) =>
    {
      var project = solution.GetAllProjects().Single(p => p.Name == "App");
      var nuGetProject = solution.GetComponent<JetBrains.ProjectModel.NuGet.PackageManagement.NuGetSolutionManager>().GetNuGetProject(project);
      Assert.IsType<JetBrains.RdBackend.Common.Features.ProjectModel.NuGet.NuGetMsBuildProject>(nuGetProject);
      Assert.Equal("App", nuGetProject.GetMetadata<string>(global::NuGet.ProjectManagement.NuGetProjectMetadataKeys.Name));
      var package = Assert.Single(nuGetProject.GetInstalledPackagesAsync(CancellationToken.None).Result);
      Assert.Equal(new PackageIdentity("Demo.Lib", NuGetVersion.Parse("1.2.3")), package.PackageIdentity);
    });
  }

  // Opened, a solution whose NuGet.Config leaves the restore on has its projects' packages restored
  // once it is loaded, with no request of the IDE.
  [Fact]
  public void RestoresThePackagesWhenTheSolutionOpens()
  {
    var folder = CreateSolution(AppReferencingDemoLib);
    // The settings of a folder of the test's own, where the restore options are left to NuGet.Config.
    var previous = System.Environment.GetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR");
    System.Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", Directory.CreateTempSubdirectory("settings").FullName);
    try
    {
      WithIde(folder, (_, _, _) =>
      {
        var assets = Path.Combine(folder, "obj", "project.assets.json");
        string Assets() { try { return File.ReadAllText(assets); } catch (IOException) { return ""; } }
        JetBrains.Threading.JetDispatcher.RunOrSleep(() => !Assets().Contains("Demo.Lib/1.2.3"), System.TimeSpan.FromSeconds(120));
        Assert.Contains("Demo.Lib/1.2.3", Assets());
      });
    }
    finally { System.Environment.SetEnvironmentVariable("MELBETRA_HOST_CONFIG_DIR", previous); }
  }
}
