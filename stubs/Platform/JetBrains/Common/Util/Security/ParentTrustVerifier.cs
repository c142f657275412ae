// Stand-in for the vendor platform's ParentTrustVerifier: whether the process that started this
// one is a trusted (vendor-signed) program. No signature of the vendor can be checked here, so no
// parent is trusted; the parent's id and program are logged.
using System;
using System.Diagnostics;
using System.IO;
using JetBrains.Util;

namespace JetBrains.Common.Util.Security
{
  public static class ParentTrustVerifier
  {
    public static bool IsParentTrusted(ILogger logger)
    {
      var parentPid = ParentProcessId();
      string program = null;
      try
      {
        if (parentPid > 0) program = Process.GetProcessById(parentPid).MainModule?.FileName;
      }
      catch (Exception)
      {
        // The parent may be gone, or its program hidden from this process.
      }
      logger.Warn($"Parent process {parentPid} ({program ?? "unknown program"}) is not trusted: its signature cannot be verified");
      return false;
    }

    private static int ParentProcessId()
    {
      // On Linux, the fourth field of /proc/self/stat, after the parenthesised program name.
      try
      {
        var stat = File.ReadAllText("/proc/self/stat");
        var fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
        return int.Parse(fields[1]);
      }
      catch (Exception)
      {
        return -1;
      }
    }
  }
}
