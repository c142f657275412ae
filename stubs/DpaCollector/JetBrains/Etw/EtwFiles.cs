// Stand-in for the native ETW collector's file list: where its elevator and host would be for a
// runtime. The native files are not here, so the list names the places they would have.
using System;
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Etw
{
  public static class EtwFiles
  {
    public enum Marker
    {
      Elevator,
      Host
    }

    public static IList<Tuple<FileSystemPath, RelativePath, Marker>> GetDpaFiles(JetRuntimeId processRuntimeId, JetRuntimeId osRuntimeId, bool a, bool b)
    {
      var folder = FileSystemPath.Parse(AppContext.BaseDirectory).Combine(osRuntimeId.ToString());
      return new[]
      {
        Tuple.Create(folder, RelativePath.Parse("JetBrains.Process.Elevator.exe"), Marker.Elevator),
        Tuple.Create(folder, RelativePath.Parse("JetBrains.DPA.Collector.exe"), Marker.Host)
      };
    }
  }
}
