/*
 * Converts dump runtime descriptions into protocol model types: a DumpClr becomes a DumpClrInfo by
 * mapping its flavor and its version through the other two extensions.
 */
using System;
using System.Collections.Immutable;
using JetBrains.Rider.Model;
using Microsoft.Diagnostics.Runtime;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  public static class DumpInfoEx
  {
    public static DumpClrFlavor ToProtocol(this ClrFlavor flavor)
    {
      switch (flavor)
      {
        case ClrFlavor.Core:
          return DumpClrFlavor.CORE;
        case ClrFlavor.Desktop:
          return DumpClrFlavor.DESKTOP;
        default:
          // Any flavor other than Core or Desktop has no protocol value and throws.
          throw new ArgumentOutOfRangeException(nameof(flavor), flavor, null);
      }
    }

    public static DumpClrInfo ToProtocol(this DumpClr clr)
    {
      var version = clr.VersionInfo;
      return new DumpClrInfo(clr.Flavor.ToProtocol(), version.ToProtocol(), clr.moduleName);
    }

    private static DumpClrVersion ToProtocol(this Version versionInfo)
    {
      // System.Version reports unset parts as -1, so a version built from only major and minor
      // passes -1 for Build and Revision.
      return new DumpClrVersion(versionInfo.Major, versionInfo.Minor, versionInfo.Build, versionInfo.Revision);
    }
  }
}
