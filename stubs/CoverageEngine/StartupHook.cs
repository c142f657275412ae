// Stand-in for the coverage engine's core inside a profiled .NET process: the launcher's stand-in
// names this assembly as the startup hook of the processes it starts (which their child processes
// inherit). When a process of the session ends, it notes the assemblies it loaded whose symbols
// (.pdb) lie beside them (but its own: the engine is not part of the program) in the session
// folder, for the snapshot of the session's end.
using System;
using System.IO;
using System.Linq;

internal static class StartupHook
{
  public static void Initialize()
  {
    var folder = Environment.GetEnvironmentVariable("COVERAGE_ENGINE_STANDIN_SESSION");
    if (folder == null) return;
    AppDomain.CurrentDomain.ProcessExit += (_, _) =>
    {
      try
      {
        if (!Directory.Exists(folder)) return;
        var lines = AppDomain.CurrentDomain.GetAssemblies()
          .Where(a => !a.IsDynamic && a != typeof(StartupHook).Assembly && a.Location.Length > 0 && File.Exists(Path.ChangeExtension(a.Location, ".pdb")))
          .Select(a => $"module\t{a.GetName().Name}\t1\t{a.Location}");
        File.WriteAllLines(Path.Combine(folder, Guid.NewGuid().ToString("N") + ".modules"), lines);
      }
      catch (IOException)
      {
      }
      catch (UnauthorizedAccessException)
      {
      }
    };
  }
}
