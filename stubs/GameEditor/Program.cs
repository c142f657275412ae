// Stand-in for the game editor (a host program that is not rebuilt) as the coverage service
// starts it: it runs a test run for each name on its command line, collecting coverage data for
// it through the profiler API, saves the data once all have run, stays open for a second and
// ends.
using System;
using System.Threading;
using JetBrains.Profiler.Api;

internal static class Program
{
  public static void Main(string[] testRuns)
  {
    foreach (var testRun in testRuns)
    {
      Console.WriteLine($"Editor: {testRun}");
      MeasureProfiler.StartCollectingData(testRun);
      Thread.Sleep(200);
    }
    MeasureProfiler.SaveData();
    Thread.Sleep(1000);
  }
}
