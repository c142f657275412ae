// Stand-in for the vendor build system's SubplatformOnSources: a subplatform built from the
// sources of this build (not taken from a package).
using System.Collections.Generic;
using System.Reflection;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class SubplatformOnSources : Subplatform
  {
    public SubplatformOnSources(SubplatformName name, IReadOnlyList<Assembly> assemblies) : base(name, assemblies)
    {
    }
  }
}
