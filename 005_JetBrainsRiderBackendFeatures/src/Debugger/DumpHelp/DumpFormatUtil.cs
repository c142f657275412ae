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
      // The match ignores case, so "DMP" counts; every other extension, except diagsession, is
      // Unknown.
      if (String.Equals(dumpFile.ExtensionNoDot, Dmp, StringComparison.OrdinalIgnoreCase))
        return DumpFormatType.Dmp;

      if (String.Equals(dumpFile.ExtensionNoDot, DiagSession, StringComparison.OrdinalIgnoreCase))
        return DumpFormatType.Diagsession;

      return DumpFormatType.Unknown;
    }
  }
}
