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
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.ProjectModel.NuGet.Searching.Fetching;
using JetBrains.Rider.Backend.Features.NuGet;
using JetBrains.Util;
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

  // The NuGet tool window's search of the solution's package sources, here a folder of packages:
  // what it finds is what the tool window shows of a package.
  [Fact]
  public void SearchesALocalPackageFolder()
  {
    var folder = CreateSolution();
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var searcher = solution.GetComponent<NuGetSearcher>();
    var found = searcher.SearchAsync("Lib", searcher.GetFeedContext(), false, 10, CancellationToken.None).Result;
    var package = Assert.Single(found).ToRd(false, new(), FileSystemPath.Empty, Enumerable.Empty<VulnerabilityInfo>());
    Assert.Equal("Demo.Lib", package.Identity.Id);
    Assert.Equal("1.2.3", package.Identity.Version);
    Assert.Equal("A library to find.", package.Description);
    var dependency = Assert.Single(Assert.Single(package.DependencySets).Packages);
    Assert.Equal("Demo.Dep", dependency.Id);
    Assert.Equal("2.0.0", dependency.VersionRange!.Min);
  }

  // The packages of the opened folder's project once restored: the one it references, and the one
  // it gets through it, each with the folder it is installed in.
  [Fact]
  public void ListsTheInstalledPackagesOfAProject()
  {
    var folder = CreateSolution("<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><PackageReference Include=\"Demo.Lib\" Version=\"1.2.3\" /></ItemGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    solution.GetComponent<NuGetOperator>().RestoreAsync(NuGetNotificationMode.Always, NuGetRestoreStrategy.All, "test").Wait();
    var metadata = solution.GetComponent<NuGetFrontendMetadataProvider>().GetMetadata(solution.GetAllProjects().Single());
    var direct = Assert.Single(metadata.Direct);
    Assert.Equal(new JetBrains.Rider.Model.RdPackageIdentity("Demo.Lib", "1.2.3"), direct.Identity);
    Assert.Equal(new[] { Path.Combine(folder, "packages", "demo.lib", "1.2.3") }, direct.InstallationPaths);
    var transitive = Assert.Single(metadata.Transitive);
    Assert.Equal(new JetBrains.Rider.Model.RdPackageIdentity("Demo.Dep", "2.0.0"), transitive.Identity);
    Assert.Equal(new JetBrains.Rider.Model.RdPackageIdentity("Demo.Lib", "1.2.3"), Assert.Single(transitive.Origins));
  }

  // The IDE asks whether the opened folder's project has a package installed: at its exact version
  // for the project's framework, and at any version up to another.
  [Fact]
  public void AnswersWhetherAProjectHasAPackageInstalled()
  {
    var folder = CreateSolution("<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><PackageReference Include=\"Demo.Lib\" Version=\"1.2.3\" /></ItemGroup></Project>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    RiderNuGetInstalledPackageCheckerHostModel checker = null;
    new SolutionModel(lifetime, protocol).Solutions.View(lifetime, (_, _, ideSolution) => checker = ideSolution.GetRiderNuGetInstalledPackageCheckerHostModel());
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    Assert.True(SpinWait.SpinUntil(() => checker != null, System.TimeSpan.FromSeconds(30)));
    // The backend answers on its main thread, which is this test's thread: it runs while the answer is awaited.
    bool Ask(IRdEndpoint<RdNuGetIsPackageInstalledArgs, bool> call, string id, string version, string framework)
    {
      var answer = ((IRdCall<RdNuGetIsPackageInstalledArgs, bool>)call)
        .Start(lifetime, new RdNuGetIsPackageInstalledArgs(Path.Combine(folder, "App.csproj"), id, version, new RdTargetFrameworkInfo(framework, framework))).AsTask();
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !answer.IsCompleted, System.TimeSpan.FromSeconds(30));
      return answer.Result;
    }
    Assert.True(Ask(checker.IsExactPackageInstalled, "demo.lib", "1.2.3", "net10.0"));
    Assert.False(Ask(checker.IsExactPackageInstalled, "Demo.Lib", "1.2.4", "net10.0"));
    Assert.False(Ask(checker.IsExactPackageInstalled, "Demo.Lib", "1.2.3", "net8.0"));
    Assert.True(Ask(checker.IsAnyUntilPackageInstalled, "Demo.Lib", "2.0.0", "net10.0"));
    Assert.False(Ask(checker.IsAnyUntilPackageInstalled, "Demo.Lib", "1.0.0", "net10.0"));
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
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    RdNuGetRemovePackageVersionRequest asked = null;
    new SolutionModel(lifetime, protocol).Solutions.View(lifetime, (_, _, ideSolution) =>
    {
      var nuGetOperator = ideSolution.GetNuGetHost().NuGetOperator;
      nuGetOperator.RequestRemovePackageVersion.Advise(lifetime, request => nuGetOperator.RequestRemovePackageVersionAccept.Fire(asked = request));
    });
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    var uninstall = solution.GetComponent<NuGetOperator>().UninstallAsync(solution.GetAllProjects().Single(), "Demo.Lib");
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !uninstall.IsCompleted || File.ReadAllText(props).Contains("<PackageVersion"), System.TimeSpan.FromSeconds(60));
    uninstall.Wait();
    Assert.Equal("Demo.Lib", asked!.PackageId);
    Assert.DoesNotContain("Demo.Lib", File.ReadAllText(Path.Combine(folder, "App.csproj")));
    Assert.DoesNotContain("<PackageVersion", File.ReadAllText(props));
  }
}
