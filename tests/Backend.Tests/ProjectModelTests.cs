using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Search;
using JetBrains.RdBackend.Common.Features;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Backend.Features.ProjectModel.TargetFrameworks;
using JetBrains.Rider.Model;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using Xunit;

public class ProjectModelTests
{
  // A project with two target frameworks, opened: the IDE's model lists both, with the first as the
  // automatic current one; the IDE's choice of the other becomes the project's context, no longer
  // automatic.
  [Fact]
  public void FollowsTheIdesChoiceOfAProjectsTargetFramework()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFrameworks>net8.0;net10.0</TargetFrameworks></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = solution.GetAllProjects().Single();
    var id = solution.GetComponent<ProjectModelViewHost>().GetIdByItem(project);
    var model = solution.GetProtocolSolution().GetProjectModelTasks().TargetFrameworks[id];
    Assert.Equal(new[] { "net8.0", "net10.0" }, model.TargetFrameworkIds.Value.Select(f => TargetFrameworkId.Create(f.Id).PresentableString));
    Assert.True(model.CurrentTargetFrameworkId.Value.IsAutomatic);
    Assert.Equal(".NET 8.0", model.CurrentTargetFrameworkId.Value.Framework.PresentableName);

    model.CurrentTargetFrameworkId.Value = new RdCurrentTargetFramework(model.TargetFrameworkIds.Value[1], false);
    var current = solution.GetComponent<ProjectContext>().GetCurrentTargetFrameworkId(project, out var isAutomatic);
    Assert.Equal("net10.0", current.PresentableString);
    Assert.False(isAutomatic);
  }

  // The context provider sets a framework only for a project of the solution, and tells of a choice
  // only when it changes.
  [Fact]
  public void ContextProviderTellsOnlyOfChangedChoices()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFrameworks>net8.0;net10.0</TargetFrameworks></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = solution.GetAllProjects().Single();
    var provider = solution.GetComponent<RiderProjectContextProvider>();
    var changes = 0;
    provider.ContextChanged.Advise(definition.Lifetime, _ => changes++);

    var net10 = TargetFrameworkId.Create("net10.0");
    provider.SetTargetFrameworkInternal(project, net10, false);
    provider.SetTargetFrameworkInternal(project, net10, false);
    Assert.Equal(1, changes);
    Assert.Equal(net10, provider.TryGetCurrentTargetFrameworkId(project.ToProjectSearchDescriptor(), out var isAutomatic));
    Assert.False(isAutomatic);

    var other = new Lib(Path.Combine(folder, "Other.csproj"));
    Assert.False(provider.TrySetCurrentTargetFrameworkId(other, net10));
  }

  // A project whose file is not well-formed XML is not loaded: the IDE's project view shows it under
  // the solution with the reason.
  [Fact]
  public void ShowsAMalformedProjectAsNotLoaded()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Bad.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup>");
    var items = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var view = solution.GetProjectModelView().Items;
      SpinWait.SpinUntil(() => scheduler.OnIde(() => view.Count) == 2, System.TimeSpan.FromSeconds(30));
      return scheduler.OnIde(() => view.Values.ToList());
    });
    var project = Assert.Single(items, item => item.ParentId != 0);
    Assert.Equal("Bad", project.Name);
    Assert.NotNull(project.UnloadReason);
  }

  // A .slnx solution file names the solution and lists its projects, those in its folders too; a
  // project file that it does not list is not read.
  [Fact]
  public void ReadsTheProjectsOfASlnxSolution()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    foreach (var name in new[] { "App", "Other" })
    {
      Directory.CreateDirectory(Path.Combine(folder, name));
      File.WriteAllText(Path.Combine(folder, name, name + ".csproj"),
        "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    }
    File.WriteAllText(Path.Combine(folder, "Sol.slnx"), "<Solution><Folder Name=\"/src/\"><Project Path=\"App/App.csproj\" /></Folder></Solution>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    Assert.Equal("Sol", solution.Name);
    Assert.Equal("App", Assert.Single(solution.GetAllProjects()).Name);
  }

  private sealed record Lib(string Path) : IProjectSearchDescriptor
  {
    public JetBrains.Util.VirtualFileSystemPath ProjectFileLocation => JetBrains.Util.VirtualFileSystemPath.Parse(Path, JetBrains.Util.InteractionContext.Local);
  }
}
