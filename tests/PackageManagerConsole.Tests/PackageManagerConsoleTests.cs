using System;
using System.Linq;
using System.Management.Automation;
using JetBrains.Rider.PMC.PowerShell;
using JetBrains.Rider.PMC.PowerShell.Model;
using Xunit;

// The module keeps its connection in static state, so all tests share one console: PowerShell
// with the module imported and connected to the example that plays the IDE backend.
public sealed class ConsoleFixture : IDisposable
{
  public ConsoleFixture()
  {
    Ide = new PackageManagerConsoleIde(new[] { "/solution/Web/Web.csproj", "/solution/Lib/Lib.csproj" });
    Console = Ide.StartConsole();
  }

  public PackageManagerConsoleIde Ide { get; }
  public PowerShell Console { get; }

  public (PSObject[] Output, string[] Errors) Run(string script)
  {
    Console.Commands.Clear();
    Console.Streams.ClearStreams();
    Console.AddScript(script);
    var output = Console.Invoke().ToArray();
    return (output, Console.Streams.Error.Select(e => e.ToString()).ToArray());
  }

  public void Dispose()
  {
    Console.Dispose();
    Ide.Dispose();
  }
}

public class PackageManagerConsoleTests : IClassFixture<ConsoleFixture>
{
  private readonly ConsoleFixture myConsole;

  public PackageManagerConsoleTests(ConsoleFixture console) => myConsole = console;

  // Importing the module and initializing it connects it to the backend, which learns the
  // console's mode, and the module's cmdlets are there.
  [Fact]
  public void ImportedModuleIsConnectedToTheBackend()
  {
    Assert.Equal(RdPmcMode.Terminal, myConsole.Ide.Model.PmcMode.Value);
    Assert.Equal(RdPmcMode.Terminal, PsModuleExecutionContext.PmcMode);
    Assert.Equal(1, PsModuleExecutionContext.BackendModel.SessionId.Value);
    var (commands, _) = myConsole.Run("Get-Command -Module JetBrains.Rider.PMC.PowerShell | ForEach-Object Name");
    Assert.Contains("Get-Project", commands.Select(c => c.ToString()));
    Assert.Contains("Find-Package", commands.Select(c => c.ToString()));
  }

  // Get-Project needs no package feed: the backend names the projects and the DTE protocol gives
  // each project's name and file.
  [Fact]
  public void GetProjectWritesTheSolutionsProjects()
  {
    var (output, errors) = myConsole.Run("Get-Project -All | ForEach-Object { $_.Name + '=' + $_.FullName }");
    Assert.Empty(errors);
    Assert.Equal(new[] { "Web=/solution/Web/Web.csproj", "Lib=/solution/Lib/Lib.csproj" }, output.Select(o => o.ToString()));
  }

  // Names are matched by the console with wildcards: a pattern matching nothing is no error, a
  // plain name matching nothing is.
  [Fact]
  public void GetProjectMatchesNamesWithWildcards()
  {
    var (output, errors) = myConsole.Run("Get-Project l*, X*, Nope | ForEach-Object Name");
    Assert.Equal(new[] { "Lib" }, output.Select(o => o.ToString()));
    Assert.Equal(new[] { "Project 'Nope' was not found." }, errors);
  }

  // A package source that cannot be reached fails the cmdlet with the backend's error.
  [Fact]
  public void FindPackageOnAnUnreachableSourceFails()
  {
    var (output, errors) = myConsole.Run("Find-Package Newtonsoft.Json -Source http://127.0.0.1:9/index.json");
    Assert.Empty(output);
    Assert.Contains(errors, e => e.Contains("http://127.0.0.1:9/index.json"));
  }

  // A console started in a mode the module does not know is refused before it connects.
  [Fact]
  public void InitializingInAnUnknownModeFails()
  {
    var (_, errors) = myConsole.Run("[JetBrains.Rider.PMC.PowerShell.PsModuleExecutionContext]::Initialize(1, 'Browser', $Host, 7)");
    Assert.Contains(errors, e => e.Contains("Unknown client location: Browser"));
    Assert.Equal(RdPmcMode.Terminal, PsModuleExecutionContext.PmcMode);
  }
}
