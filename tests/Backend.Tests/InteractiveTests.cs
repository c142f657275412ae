using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class InteractiveTests
{
  // The IDE's C# interactive window references the assemblies of an item of the project view: a
  // project's output for its target framework, or those of all projects for the solution.
  [Fact]
  public void GivesTheAssembliesThatAProjectViewItemReferences()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Lib"));
    File.WriteAllText(Path.Combine(folder, "Lib", "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var (project, solution) = BackendTests.WithOpenSolution(folder, (protocolSolution, _) =>
    {
      var view = protocolSolution.GetProjectModelView().Items;
      SpinWait.SpinUntil(() => view.Count == 2, TimeSpan.FromSeconds(30));
      var paths = (IRdCall<int, List<string>>)protocolSolution.GetRdCSharpInteractiveHost().RequestNodeAssemblyPaths;
      return (paths.Sync(view.Single(item => item.Value.Name == "Lib").Key), paths.Sync(view.Single(item => item.Value.ParentId == 0).Key));
    });
    var output = Path.Combine(folder, "Lib", "bin", "Debug", "net10.0", "Lib.dll");
    Assert.Equal(new[] { output }, project);
    Assert.Equal(new[] { output }, solution);
  }
}
