using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Rider.Sqlproj.Host.MsBuild.Extensions;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Databases;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;
using Xunit;

public class HostTests
{
  private static readonly string SampleProject = Path.Combine(AppContext.BaseDirectory, "Sample", "Sample.sqlproj");

  // Composed as the backend's host composes the shell, the plug-in's shell components are created;
  // a solution folder opened then has its SQL project loaded and every solution component of the
  // plug-in created.
  [Fact]
  public void CreatesThePlugInsComponents()
  {
    using var definition = Lifetime.Define();
    var plugIn = typeof(Rider.Sqlproj.Host.ZoneMarker).Assembly;
    // The shell composed by the host's own method, from the assemblies beside the tests.
    var (container, configurations) = ProductHost.ComposeShell(definition.Lifetime, new[] { "/Port=1" }, typeof(IRiderProductEnvironmentZone));
    var folder = VirtualFileSystemPath.Parse(Path.GetDirectoryName(SampleProject)!, InteractionContext.Local);
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(folder);

    bool Marked(Type type, params Type[] attributes) => attributes.Any(a => type.IsDefined(a, false)) && configurations.IsAllowed(type);
    var shellComponents = plugIn.GetTypes().Where(t => Marked(t, typeof(JetBrains.Application.ShellComponentAttribute))).ToList();
    var solutionComponents = plugIn.GetTypes().Where(t => Marked(t, typeof(SolutionComponentAttribute), typeof(SolutionInstanceComponentAttribute))).ToList();
    Assert.NotEmpty(shellComponents);
    Assert.NotEmpty(solutionComponents);
    foreach (var type in shellComponents) Assert.Single(container.GetComponents(type));
    foreach (var type in solutionComponents) Assert.Single(solution.GetComponents(type));
    var project = Assert.Single(solution.GetAllProjects());
    Assert.True(project.IsSdkSqlProject());
  }

  // A system database added as an artifact reference (a different database on the same server, named
  // without a variable) keeps its database name in the project file.
  [Fact]
  public void AddsASystemDatabaseArtifactReferenceWithItsName()
  {
    using var definition = Lifetime.Define();
    var folder = Directory.CreateTempSubdirectory("sqlproj-solution-").FullName;
    File.Copy(SampleProject, Path.Combine(folder, "Sample.sqlproj"));
    var (container, _) = ProductHost.ComposeShell(definition.Lifetime, new[] { "/Port=1" }, typeof(IRiderProductEnvironmentZone));
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(folder, InteractionContext.Local));

    solution.EditMsBuildSqlProject(Assert.Single(solution.GetAllProjects()), session =>
      session.AddReferenceToSystemDatabaseAsArtifact(MasterDatabase.Instance, new DifferentDatabaseSameServer("master", null, false)));

    var reference = Assert.Single(XDocument.Load(Path.Combine(folder, "Sample.sqlproj")).Descendants().Where(e => e.Name.LocalName == "ArtifactReference"));
    Assert.Equal("master", reference.Elements().SingleOrDefault(e => e.Name.LocalName == "DatabaseVariableLiteralValue")?.Value);
  }
}
