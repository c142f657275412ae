// Stand-in for the profiler API's control of measuring from inside the profiled program. Outside a
// session of the stand-in coverage engine (no COVERAGE_ENGINE_STANDIN_SESSION in the environment)
// every call does nothing. In one, the groups that data is collected for since the last save are
// noted, and SaveData leaves a request for a snapshot in the session folder: the groups and the
// assemblies loaded in the program, each with whether its symbols (.pdb) lie beside it and its file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JetBrains.Profiler.Api
{
  public static class MeasureProfiler
  {
    private static readonly List<string> ourGroups = new List<string>();
    private static readonly string ourSessionFolder = Environment.GetEnvironmentVariable("COVERAGE_ENGINE_STANDIN_SESSION");

    public static void StartCollectingData() => StartCollectingData("");

    public static void StartCollectingData(string groupName)
    {
      if (ourSessionFolder == null) return;
      lock (ourGroups)
        if (!ourGroups.Contains(groupName)) ourGroups.Add(groupName);
    }

    public static void StopCollectingData()
    {
    }

    public static void SaveData()
    {
      if (ourSessionFolder == null) return;
      var lines = new List<string>();
      lock (ourGroups)
      {
        lines.AddRange(ourGroups.Select(group => "group\t" + group));
        ourGroups.Clear();
      }
      foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.Location.Length > 0))
        lines.Add($"module\t{assembly.GetName().Name}\t{(File.Exists(Path.ChangeExtension(assembly.Location, ".pdb")) ? 1 : 0)}\t{assembly.Location}");
      var name = Path.Combine(ourSessionFolder, Guid.NewGuid().ToString("N"));
      File.WriteAllLines(name + ".tmp", lines);
      File.Move(name + ".tmp", name + ".request");
    }
  }
}
