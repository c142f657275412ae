/*
 * Describes one CLR runtime found in a dump: its version, flavor and module name.
 */
using System;
using Microsoft.Diagnostics.Runtime;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  public record DumpClr(Version VersionInfo, ClrFlavor Flavor, string moduleName);
}
