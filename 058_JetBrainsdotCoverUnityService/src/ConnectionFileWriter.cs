/*
 * Writes the connection file as the current process id and the given port joined by a comma, e.g.
 * pid 1234 and port 5678 give "1234,5678".
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.dotCover.UnityService
{
  internal static class ConnectionFileWriter
  {
    public static void WriteConnectionFile([NotNull] FileSystemPath filePath, int port)
    {
      int portProcessId = Process.GetCurrentProcess().Id;
      filePath.WriteAllText(String.Format("{0},{1}", portProcessId, port), null);
    }
  }
}
