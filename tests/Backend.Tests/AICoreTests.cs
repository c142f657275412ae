using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class AICoreTests
{
  // The IDE's assistant asks the backend for the problems of a project file, as it is or with a text
  // it proposes. The file of a project has none (the code model's stand-in analyses and parses no
  // C#): an empty list; a file that lies in no project is not found: no list at all.
  [Fact]
  public void ChecksTheErrorsOfAProjectFileForTheAssistant()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework><EnableDefaultCompileItems>false</EnableDefaultCompileItems></PropertyGroup>" +
      "<ItemGroup><Compile Include=\"A.cs\" /></ItemGroup></Project>");
    var file = Path.Combine(folder, "A.cs");
    File.WriteAllText(file, "class A { void M() {} }");
    var (semantic, syntax, outside) = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var findErrors = (IRdCall<FindErrorsArgs, FindErrorsResult>)solution.GetRiderBackendErrorCheckerModel().FindErrors;
      FindErrorsResult semantic = null;
      // The project's files are known once it is loaded.
      Assert.True(SpinWait.SpinUntil(() => (semantic = findErrors.Sync(new FindSemanticErrorsArgs(file, 23, BackendErrorSeverity.ALL))).Errors != null,
        TimeSpan.FromSeconds(60)), "the project's file was not found");
      return (semantic,
        findErrors.Sync(new FindSyntaxErrorsArgs(file, "class A { void M( }")),
        findErrors.Sync(new FindSemanticErrorsArgs(Path.Combine(Path.GetTempPath(), "Elsewhere.cs"), 0, BackendErrorSeverity.ERROR)));
    });
    Assert.Equal(new List<BackendError>(), semantic.Errors);
    Assert.Equal(new List<BackendError>(), syntax.Errors);
    Assert.Null(outside.Errors);
  }
}
