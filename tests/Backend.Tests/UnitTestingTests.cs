using System;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class UnitTestingTests
{
  // The IDE asks which projects of its project view hold tests: a project that references the test
  // platform's SDK does, a library does not. A session created for the test project gets an id.
  [Fact]
  public void TellsTheTestProjectsAndCreatesASessionOfOne()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Tests"));
    Directory.CreateDirectory(Path.Combine(folder, "Lib"));
    File.WriteAllText(Path.Combine(folder, "Tests", "Tests.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><PackageReference Include=\"Microsoft.NET.Test.Sdk\" Version=\"18.0.1\" /><PackageReference Include=\"xunit\" Version=\"2.9.3\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Lib", "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var (tests, lib, session) = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var view = solution.GetProjectModelView().Items;
      SpinWait.SpinUntil(() => view.Count == 3, TimeSpan.FromSeconds(30));
      int Id(string name) => view.Single(item => item.Value.Name == name).Key;
      var host = solution.GetRdUnitTestHost();
      var isUnitTestProject = (IRdCall<IsUnitTestProjectRequest, bool>)host.IsUnitTestProject;
      var createSession = (IRdCall<RdUnitTestCriterion, Guid>)host.CreateSession;
      return (isUnitTestProject.Sync(new IsUnitTestProjectRequest(Id("Tests"))), isUnitTestProject.Sync(new IsUnitTestProjectRequest(Id("Lib"))),
        createSession.Sync(new RdProjectFolderCriterion(Id("Tests"))));
    });
    Assert.True(tests);
    Assert.False(lib);
    Assert.NotEqual(Guid.Empty, session);
  }
}
