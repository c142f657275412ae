// Stand-in for the vendor build system's LauncherNamingScheme: the suffix of each launcher's file
// name, by its configuration.
using System.Collections.Generic;

namespace JetBrains.Application.BuildScript.Install.Launcher
{
  public sealed class LauncherNamingScheme
  {
    public LauncherNamingScheme(IReadOnlyDictionary<LauncherConfig, string> suffixes) { Suffixes = suffixes; }

    public IReadOnlyDictionary<LauncherConfig, string> Suffixes { get; }
  }
}
