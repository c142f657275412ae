// Stand-in for the vendor platform's Dumper: writes a dump to a file of the log folder (no text editor is started here).
using System;
using System.IO;
using JetBrains.Util;

namespace JetBrains.Application.Diagnostics
{
  public static class Dumper
  {
    public static FileSystemPath DumpToNotepad(Action<StreamWriter> dump) => DumpToFile(dump, "Dump");

    public static FileSystemPath DumpToFile(Action<StreamWriter> dump, string name)
    {
      var folder = System.Environment.GetEnvironmentVariable("JETLOGS") is { Length: > 0 } logs ? logs : Path.GetTempPath();
      var path = Path.Combine(folder, $"{name}-{DateTime.Now:yyyyMMdd-HHmmss-fff}.txt");
      using (var writer = new StreamWriter(path)) dump(writer);
      return FileSystemPath.Parse(path);
    }
  }
}
