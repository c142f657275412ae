// Stand-in for the vendor platform's run strategy of the VSTest platform's test frameworks: `dotnet test` of the project, filtered to the run's tests, started by the launch's host controller; the results come from its test results file (TRX).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public class VsTestRunStrategy : IUnitTestRunStrategy
  {
    private static readonly XNamespace ourTrx = "http://microsoft.com/schemas/VisualStudio/TeamTest/2010";

    public static ProcessStartInfo DotNetTest(IProject project, TargetFrameworkId targetFrameworkId)
    {
      var host = Environment.ProcessPath;
      var startInfo = new ProcessStartInfo(Path.GetFileNameWithoutExtension(host) == "dotnet" ? host : "dotnet");
      startInfo.ArgumentList.Add("test");
      startInfo.ArgumentList.Add(project.ProjectFileLocation.FullPath);
      if (project.TargetFrameworkIds.Count > 1 && targetFrameworkId != null)
      {
        startInfo.ArgumentList.Add("--framework");
        startInfo.ArgumentList.Add(targetFrameworkId.GetShortFolderName());
      }
      startInfo.WorkingDirectory = project.ProjectFileLocation.Parent.FullPath;
      return startInfo;
    }

    public async Task Run(IUnitTestRun run, ITaskRunnerHostController hostController, IUnitTestResultManager resultManager)
    {
      var session = run.Launch.Session;
      var tests = run.Elements.Where(e => e.Kind == UnitTestElementKind.Test).ToList();
      foreach (var test in tests) resultManager.SetResult(test, session, new UnitTestResult(UnitTestStatus.Running, TimeSpan.Zero, ""));

      var results = Path.Combine(Path.GetTempPath(), $"tests-{Guid.NewGuid():N}.trx");
      var startInfo = DotNetTest(run.Project, run.TargetFrameworkId);
      startInfo.ArgumentList.Add("--filter");
      startInfo.ArgumentList.Add(string.Join("|", tests.Select(t => "FullyQualifiedName=" + Escape(FullName(t)))));
      startInfo.ArgumentList.Add("--logger");
      startInfo.ArgumentList.Add("trx;LogFileName=" + results);
      // The command line as one string, which a host controller hands on (to the IDE's debugger).
      startInfo.Arguments = string.Join(" ", startInfo.ArgumentList.Select(a => a.Any(c => char.IsWhiteSpace(c) || c == '"') ? "\"" + a.Replace("\"", "\\\"") + "\"" : a));
      startInfo.ArgumentList.Clear();
      var output = new StringBuilder();
      var exitCode = await hostController.RunProcess(run, startInfo, line => { lock (output) output.AppendLine(line); });

      var found = new HashSet<IUnitTestElement>();
      if (File.Exists(results))
      {
        foreach (var result in XDocument.Load(results).Descendants(ourTrx + "UnitTestResult"))
        {
          var test = tests.FirstOrDefault(t => t.NaturalId.TestId == (string)result.Attribute("testName"));
          if (test == null) continue;
          found.Add(test);
          var data = new UnitTestResultData(session.Id, test.Id);
          var stdout = result.Element(ourTrx + "Output")?.Element(ourTrx + "StdOut")?.Value;
          if (!string.IsNullOrEmpty(stdout)) data.AddOutput(stdout);
          var error = result.Element(ourTrx + "Output")?.Element(ourTrx + "ErrorInfo");
          if (error != null)
            data.AddException(new UnitTestResultException(error.Element(ourTrx + "Message")?.Value, error.Element(ourTrx + "StackTrace")?.Value));
          var duration = TimeSpan.TryParse((string)result.Attribute("duration"), CultureInfo.InvariantCulture, out var d) ? d : TimeSpan.Zero;
          resultManager.SetResult(test, session, new UnitTestResult(Status((string)result.Attribute("outcome")), duration,
            error?.Element(ourTrx + "Message")?.Value ?? ""), data);
        }
        File.Delete(results);
      }

      // Tests that the process gave no result for (it did not build, or it ended early) are aborted, with its output.
      foreach (var test in tests.Where(t => !found.Contains(t)))
      {
        var data = new UnitTestResultData(session.Id, test.Id);
        lock (output) data.AddOutput(output.ToString());
        resultManager.SetResult(test, session, new UnitTestResult(UnitTestStatus.Aborted, TimeSpan.Zero, $"The test process ended with code {exitCode}"), data);
      }
    }

    private static string FullName(IUnitTestElement test)
    {
      var name = test.NaturalId.TestId;
      var paren = name.IndexOf('(');
      return paren >= 0 ? name.Substring(0, paren) : name;
    }

    // The characters that a test filter's value escapes.
    private static string Escape(string value) =>
      new string(value.SelectMany(c => "\\()&|=!~".IndexOf(c) >= 0 ? new[] { '\\', c } : new[] { c }).ToArray());

    private static UnitTestStatus Status(string outcome) => outcome switch
    {
      "Passed" => UnitTestStatus.Success,
      "Failed" => UnitTestStatus.Failed,
      "NotExecuted" => UnitTestStatus.Ignored,
      "Inconclusive" => UnitTestStatus.Inconclusive,
      "Timeout" or "Aborted" => UnitTestStatus.Aborted,
      _ => UnitTestStatus.Unknown
    };
  }
}
