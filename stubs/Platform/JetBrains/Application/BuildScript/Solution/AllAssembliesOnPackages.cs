// Stand-in for the vendor build system's AllAssembliesOnPackages: the subplatforms that the build
// takes from packages (not built from the sources).
using System.Collections.Generic;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class AllAssembliesOnPackages
  {
    public AllAssembliesOnPackages(IReadOnlyList<Subplatform> subplatforms) => Subplatforms = subplatforms;

    public IReadOnlyList<Subplatform> Subplatforms { get; }
  }
}
