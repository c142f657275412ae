/*
 * Converts dump CLR descriptions into the protocol model types sent to the client.
 */
using System;
using JetBrains.Rider.Model;
using Microsoft.Diagnostics.Runtime;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  public static class DumpInfoEx
  {
    public static DumpClrFlavor ToProtocol(this ClrFlavor flavor)
    {
      // Only Desktop and Core have protocol equivalents; any other flavor throws
      // `ArgumentOutOfRangeException`.
      return flavor switch
      {
        ClrFlavor.Desktop => DumpClrFlavor.Desktop,
        ClrFlavor.Core => DumpClrFlavor.Core,
        _ => throw new ArgumentOutOfRangeException(nameof(flavor), flavor, null)
      };
    }

    public static DumpClrInfo ToProtocol(this DumpClr clr)
    {
      var versionInfo = clr.VersionInfo;
      return new DumpClrInfo(clr.Flavor.ToProtocol(), versionInfo.ToProtocol(), clr.moduleName);
    }

    private static DumpClrVersion ToProtocol(this Version versionInfo)
    {
      // All four version parts are copied as they are, so unset parts keep their -1 value.
      return new DumpClrVersion(versionInfo.Major, versionInfo.Minor, versionInfo.Build, versionInfo.Revision);
    }
  }
}
