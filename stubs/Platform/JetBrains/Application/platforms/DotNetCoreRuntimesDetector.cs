// Stand-in for the vendor platform's DotNetCoreRuntimesDetector: the .NET command-line hosts of this
// machine (those of its .NET installations).
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.platforms
{
  public static class DotNetCoreRuntimesDetector
  {
    public static IReadOnlyList<IDotNetCoreCli> DetectDotNetCoreRuntimes() => DotNetCoreInstallationsDetector.DetectInstallations(InteractionContext.Local);
  }
}
