// Stand-in for the native ETW collector's launch helpers: the collector host's command line.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Etw.Param;

namespace JetBrains.Etw
{
  public static class EtwLaunchUtils
  {
    public static string BuildCommandLine(IEnumerable<ICollectorParam> parameters) => string.Join(" ", parameters.Select(p => p.ToCommandLine()));
  }
}
