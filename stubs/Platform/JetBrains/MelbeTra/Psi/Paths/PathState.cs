// Stand-in for the vendor platform's PathState: what the user made of a web path of a project:
// mapped to a real path, or excluded (nothing: a path the user leaves to the code model).
using System;

namespace JetBrains.MelbeTra.Psi.Paths
{
  [Flags]
  public enum PathState
  {
    None = 0,
    UserMapped = 1,
    UserExcluded = 2
  }
}
