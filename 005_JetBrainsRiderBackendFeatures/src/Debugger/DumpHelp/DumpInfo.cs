/*
 * Records each CLR runtime found in a dump, with its version, flavor and module file name, plus
 * the dump's architecture.
 */
using System;
using System.Runtime.InteropServices;
using JetBrains.Util;
using Microsoft.Diagnostics.Runtime;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  public record DumpInfo(DumpClr[] Clrs, Architecture Architecture);

  public record DumpClr(Version VersionInfo, ClrFlavor Flavor, string moduleName);
}
