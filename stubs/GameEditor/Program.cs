// Stand-in for the game editor (a host program that is not rebuilt) as the coverage service
// starts it: it runs a test run of two seconds for each name on its command line, collecting coverage
// data for it through the profiler API, saves the data once all have run, stays open for a second and
// ends. Given -projectPath and a folder, it opens that game project: while it runs, its process id
// stands in the project's Library/EditorInstance.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Profiler.Api;

internal static class Program
{
  public static void Main(string[] args)
  {
    var testRuns = new List<string>(args);
    var project = testRuns.IndexOf("-projectPath");
    string instanceFile = null;
    if (project >= 0 && project + 1 < testRuns.Count)
    {
      instanceFile = Path.Combine(testRuns[project + 1], "Library", "EditorInstance.json");
      Directory.CreateDirectory(Path.GetDirectoryName(instanceFile));
      File.WriteAllText(instanceFile, $"{{\"process_id\": {Environment.ProcessId}}}");
      testRuns.RemoveRange(project, 2);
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
  }
}
