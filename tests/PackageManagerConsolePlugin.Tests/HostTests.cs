using System;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.ProjectsHost.NuGet;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;
using JetBrains.Rider.PMC.Plugin.NuGet;
using JetBrains.Util;
using NuGet.ProjectManagement;
using Xunit;

public class HostTests
{
  // Composed as the backend's host composes the shell, the plug-in's shell components are created;
  // a solution folder opened then has every solution component of the plug-in created, and its
  // SDK-style projects are NuGet projects of package references.
  [Fact]
  public void CreatesThePlugInsComponents()
  {
    using var definition = Lifetime.Define();
    var container = new ComponentContainer(definition.Lifetime, "Test shell");
    container.Register(new ProductCommandLine(new[] { "/Port=1" }));
    var plugIn = typeof(JetBrains.Rider.PMC.Plugin.ZoneMarker).Assembly;
    var assemblies = new[] { typeof(RiderMain).Assembly, typeof(RdShellModel).Assembly, typeof(ComponentContainer).Assembly, typeof(RiderProtocolSolutionHost).Assembly, plugIn };
    var configurations = new ProductConfigurations(assemblies, new[] { typeof(IRiderProductEnvironmentZone) }, container.CreateInstance);
    container.Register(configurations).Register(new JetBrains.Application.Environment.ShellPartCatalogSet(configurations));
    var components = configurations.ComponentTypes(typeof(EnvironmentComponentAttribute), typeof(JetBrains.Application.ShellComponentAttribute), typeof(JetBrains.UsageStatistics.FUS.Collectors.CounterUsagesCollectorAttribute)).ToList();
    container.RegisterTypes(components);
    container.RegisterTypes(configurations.ProtocolModelTypes(components));
    container.Compose();
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(Solution.Create(), InteractionContext.Local));

    bool Marked(Type type, params Type[] attributes) => attributes.Any(a => type.IsDefined(a, false)) && configurations.IsAllowed(type);
    var shellComponents = plugIn.GetTypes().Where(t => Marked(t, typeof(JetBrains.Application.ShellComponentAttribute))).ToList();
    var solutionComponents = plugIn.GetTypes().Where(t => Marked(t, typeof(SolutionComponentAttribute), typeof(SolutionInstanceComponentAttribute))).ToList();
    Assert.NotEmpty(shellComponents);
    Assert.NotEmpty(solutionComponents);
    foreach (var type in shellComponents) Assert.Single(container.GetComponents(type));
    foreach (var type in solutionComponents) Assert.Single(solution.GetComponents(type));
    var nuGetProjects = ((NuGetSolutionManager)solution.GetComponent<PMCNuGetSolutionManager>()).GetNuGetProjects().ToList();
    Assert.All(nuGetProjects, p => Assert.IsType<RiderNuGetNetCorePackageReferenceProject>(p));
    Assert.Equal(Solution.ProjectNames, nuGetProjects.Select(p => p.GetName()).OrderBy(n => n));
  }
}
