// Stand-in for the game editor (a host program that is not rebuilt) as the coverage service
// starts it: it runs a test run of two seconds for each name on its command line, collecting coverage
// data for it through the profiler API, saves the data once all have run, stays open for a second and
// ends. Given -projectPath and a folder, it opens that game project: while it runs, its process id
// stands in the project's Library/EditorInstance.json; given also -backend and the backend host's dll,
// it runs that project with the game-engine plug-in's backend instead of test runs (RiderFlowFrontend).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Profiler.Api;

internal static class Program
{
  public static int Main(string[] args)
  {
    var testRuns = new List<string>(args);
    var backend = testRuns.IndexOf("-backend");
    string backendDll = null;
    if (backend >= 0 && backend + 1 < testRuns.Count)
    {
      backendDll = testRuns[backend + 1];
      testRuns.RemoveRange(backend, 2);
    }
    var project = testRuns.IndexOf("-projectPath");
    string instanceFile = null;
    if (project >= 0 && project + 1 < testRuns.Count)
    {
      var projectFolder = testRuns[project + 1];
      instanceFile = Path.Combine(projectFolder, "Library", "EditorInstance.json");
      Directory.CreateDirectory(Path.GetDirectoryName(instanceFile));
      File.WriteAllText(instanceFile, $"{{\"process_id\": {Environment.ProcessId}}}");
      testRuns.RemoveRange(project, 2);
      if (backendDll != null)
      {
        var exitCode = RiderFlowFrontend.Run(backendDll, projectFolder);
        File.Delete(instanceFile);
        return exitCode;
      }
    }
    foreach (var testRun in testRuns)
    {
      Console.WriteLine($"Editor: {testRun}");
      MeasureProfiler.StartCollectingData(testRun);
      Thread.Sleep(2000);
    }
    MeasureProfiler.SaveData();
    Thread.Sleep(1000);
    if (instanceFile != null) File.Delete(instanceFile);
    return 0;
  }
}
