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
    var plugIn = typeof(JetBrains.Rider.PMC.Plugin.ZoneMarker).Assembly;
    // The shell composed by the host's own method, from the assemblies beside the tests.
    var (container, configurations) = ProductHost.ComposeShell(definition.Lifetime, new[] { "/Port=1" }, typeof(IRiderProductEnvironmentZone));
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
