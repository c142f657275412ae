/*
 * Classifies a dump file by its extension alone, compared case-insensitively: dmp and diagsession
 * map to their formats, e.g. CRASH.DMP gives Dmp, and anything else gives Unknown.
 */
using System;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  public static class DumpFormatUtil
  {
    public static readonly string Dmp = "dmp";
    public static readonly string DiagSession = "diagsession";

    public static DumpFormatType GetDumpFormat(IPath dumpFile)
    {
      var extension = dumpFile.ExtensionNoDot;
      if (string.Equals(extension, Dmp, StringComparison.OrdinalIgnoreCase))
        return DumpFormatType.Dmp;
      if (string.Equals(extension, DiagSession, StringComparison.OrdinalIgnoreCase))
        return DumpFormatType.Diagsession;
      return DumpFormatType.Unknown;
    }
  }
}
