// Stand-in for the vendor platform's providers of the test frameworks (xUnit, NUnit, MSTest and others) that run on the VSTest platform: a project is a test project of theirs when it references the test platform's SDK package, as `dotnet test` requires; its tests are those that `dotnet test --list-tests` lists (a test's full name gives its class and namespace), and they run by `dotnet test` too.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  [SolutionComponent]
  public class VsTestUnitTestProvider : IDotNetArtifactBasedUnitTestProvider
  {
    public const string TestSdkPackage = "Microsoft.NET.Test.Sdk";

    public string ID => "VSTest";
    public string Name => "VSTest";

    public bool IsSupported(IProject project, TargetFrameworkId targetFrameworkId) =>
      targetFrameworkId != null && project is ProjectImpl impl
      && impl.PackageReferences.Contains(TestSdkPackage, StringComparer.OrdinalIgnoreCase);

    public IUnitTestRunStrategy GetRunStrategy(IProject project, TargetFrameworkId targetFrameworkId) => new VsTestRunStrategy();

    public async Task<IReadOnlyList<IUnitTestElement>> Explore(IProject project, TargetFrameworkId targetFrameworkId, CancellationToken cancellationToken)
    {
      var startInfo = VsTestRunStrategy.DotNetTest(project, targetFrameworkId);
      startInfo.ArgumentList.Add("--list-tests");
      startInfo.RedirectStandardOutput = true;
      startInfo.UseShellExecute = false;
      using var process = Process.Start(startInfo);
      var output = await process.StandardOutput.ReadToEndAsync(cancellationToken);
      await process.WaitForExitAsync(cancellationToken);
      if (process.ExitCode != 0) throw new InvalidOperationException($"dotnet test --list-tests ended with {process.ExitCode}: {output}");

      var lines = output.Split('\n').Select(l => l.TrimEnd()).ToList();
      var start = lines.IndexOf("The following Tests are available:");
      var elements = new List<IUnitTestElement>();
      var classes = new Dictionary<string, UnitTestElement>();
      // The tests are the indented lines below the heading (a project with none has a message there).
      foreach (var test in lines.Skip(start + 1).Where(l => l.StartsWith("    ")).Select(l => l.Trim()))
      {
        // A test's name is its class's full name, a dot and its method (with a theory's arguments).
        var method = test.IndexOf('(') is var paren and >= 0 ? test.Substring(0, paren) : test;
        var dot = method.LastIndexOf('.');
        var className = dot > 0 ? method.Substring(0, dot) : "";
        if (!classes.TryGetValue(className, out var fixture))
        {
          var namespaceDot = className.LastIndexOf('.');
          fixture = new UnitTestElement(this, project, targetFrameworkId, className, className.Substring(namespaceDot + 1), UnitTestElementKind.TestContainer, null)
            { Namespace = namespaceDot > 0 ? className.Substring(0, namespaceDot) : "" };
          classes[className] = fixture;
          elements.Add(fixture);
        }
        elements.Add(new UnitTestElement(this, project, targetFrameworkId, test, test.Substring(dot + 1), UnitTestElementKind.Test, fixture)
          { Namespace = fixture.Namespace });
      }
      return elements;
    }
  }
}
