using System;
using System.IO;
using JetBrains.Core;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class ShellDiagnosticsTests
{
  // Asked by the IDE, the running backend reports on its open solution: the projects with their
  // frameworks, the toolset it builds with and its own runtime and memory.
  [Fact]
  public void ReportsTheSolutionsDiagnosticsWhenTheIdeAsks()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var report = BackendTests.WithOpenSolution(folder, (solution, _) =>
      ((IRdCall<Unit, string>)solution.GetDiagnosticsModel().GetGeneralInfo).Sync(Unit.Instance, new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60))));
    Assert.Contains("Lib (", report);
    Assert.Contains("[net10.0]", report);
    Assert.Contains("==== Toolset ====", report);
    Assert.Contains(".NET Core: " + Environment.Version, report);
    Assert.Contains("WorkingSet/PrivateMem/ManagedMem: ", report);
  }
}
