// Stand-in for the vendor platform's JetNugetFilterFlags: which entries of a package to take.
using System;

namespace JetBrains.Util.Storage.Packages
{
  [Flags]
  public enum JetNugetFilterFlags
  {
    None = 0,
    /// <summary>The assemblies of the target frameworks that a project of the framework given may reference.</summary>
    TargetFrameworksCompatibleForAssemblyReferences = 1
  }
}
