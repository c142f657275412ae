using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Core;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class AgentToolsTests
{
  // The IDE's agent tools ask the backend for the projects of the solution and what a project
  // depends on: its packages and the projects it references; a project the solution does not hold
  // is refused with why, as is deleting a symbol of a file that is not there.
  [Fact]
  public void ListsTheProjectsOfTheSolutionAndWhatTheyDependOn()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "App"));
    Directory.CreateDirectory(Path.Combine(folder, "Lib"));
    File.WriteAllText(Path.Combine(folder, "Lib", "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "App", "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>" +
      "<ItemGroup><ProjectReference Include=\"../Lib/Lib.csproj\" /><PackageReference Include=\"Newtonsoft.Json\" Version=\"13.0.3\" /></ItemGroup></Project>");
    var (modules, dependencies, unknown, deleted) = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var model = solution.GetAIMcpModel();
      RdProjectModulesResult result = null;
      SpinWaitFor(() => (result = ((IRdCall<Unit, RdProjectModulesResult>)model.GetProjectModules).Sync(Unit.Instance)).Modules.Count == 2);
      var getDependencies = (IRdCall<RdProjectDependenciesParams, RdProjectDependenciesResult>)model.GetProjectDependencies;
      RdSafeDeleteResult deleted = null;
      SpinWaitFor(() => (deleted = ((IRdCall<RdSafeDeleteParams, RdSafeDeleteResult>)model.SafeDelete).Sync(new RdSafeDeleteParams("App/Missing.cs", "A", true))) != null);
      return (result, getDependencies.Sync(new RdProjectDependenciesParams("App")), getDependencies.Sync(new RdProjectDependenciesParams("Missing")), deleted);
    });
    Assert.Equal(new[] { "App", "Lib" }, modules.Modules.Select(module => module.Name).OrderBy(name => name));
    Assert.Equal(new[] { "Lib", "Newtonsoft.Json" }, dependencies.Dependencies.Select(dependency => dependency.Name).OrderBy(name => name));
    Assert.False(unknown.Success);
    Assert.Equal("Project not found: Missing", unknown.Error);
    Assert.False(deleted.Success);
    Assert.Equal("File not found on disk: " + Path.Combine(folder, "App", "Missing.cs"), deleted.Error);
  }

  // The IDE's evaluation of generated code asks the calls that a method of a file makes; the
  // backend's code model parses no C# here, so the calls of a file of the solution come back empty,
  // as do those of a file that the solution does not hold.
  [Fact]
  public void AnswersTheCallsOfAMethodThatTheIdeAsks()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A { void M() { System.Console.WriteLine(); } }");
    var (inSolution, elsewhere) = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var resolve = (IRdCall<ResolveMethodCallsRequest, ResolveApiCallsResult>)solution.GetCSharpEvalModel().ResolveMethodCalls;
      ResolveApiCallsResult result = null;
      SpinWaitFor(() => (result = resolve.Sync(new ResolveMethodCallsRequest(Path.Combine(folder, "A.cs"), 12))) != null);
      return (result, resolve.Sync(new ResolveMethodCallsRequest(Path.Combine(folder, "B.cs"), 0)));
    });
    Assert.Empty(inSolution.Calls);
    Assert.Empty(elsewhere.Calls);
  }

  // The IDE's agent tools change the parameters of a method of a file, extract lines of it to a
  // method and members of its type to an interface: the backend finds the file in the solution's
  // project and looks for the method, the statements and the type in its syntax tree; the code
  // model parses no C# here, so the answers are that the file cannot be parsed and that the lines
  // hold no statements, and nothing is changed. A new name that is a keyword is refused first.
  [Fact]
  public void RefactorsOnlyWhatTheCodeModelFinds()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup><ItemGroup><Compile Include=\"A.cs\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A { void M(int a) {} }");
    var (changed, method, keyword, extracted) = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var change = (IRdCall<RdChangeSignatureParams, RdChangeSignatureResult>)solution.GetAIMcpModel().ChangeSignature;
      RdChangeSignatureResult result = null;
      SpinWaitFor(() => (result = change.Sync(new RdChangeSignatureParams("A.cs", "M", null, null,
        new List<RdChangeSignatureParameter> { new("a", null, null), new("b", "string", "\"\"") }, true))).Error?.StartsWith("File exists") == false);
      var model = solution.GetAIMcpModel();
      var extractMethod = (IRdCall<RdExtractMethodParams, RdExtractMethodResult>)model.ExtractMethod;
      var extractInterface = (IRdCall<RdExtractMembersParams, RdExtractMembersResult>)model.ExtractInterface;
      return (result, extractMethod.Sync(new RdExtractMethodParams("A.cs", 1, 1, "N", true)), extractMethod.Sync(new RdExtractMethodParams("A.cs", 1, 1, "class", true)),
        extractInterface.Sync(new RdExtractMembersParams("A.cs", "A", "IA", new List<string> { "M" }, true)));
    });
    Assert.False(changed.Success);
    Assert.Null(changed.NewSignature);
    Assert.Equal("Cannot parse file: A.cs", changed.Error);
    Assert.Equal("The line range does not cover a complete sequence of statements inside one member", method.Error);
    Assert.Equal("'class' is not a valid C# identifier", keyword.Error);
    Assert.False(extracted.Success);
    Assert.Equal("Cannot parse file: A.cs", extracted.Error);
  }

  private static void SpinWaitFor(System.Func<bool> condition) =>
    Assert.True(System.Threading.SpinWait.SpinUntil(() => { try { return condition(); } catch (System.Exception) { return false; } }, System.TimeSpan.FromSeconds(60)));
}
