// Stand-in for the vendor build system's AllAssembliesOnEverything: the subplatforms of the build,
// those built from the sources and those taken from packages.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class AllAssembliesOnEverything
  {
    public AllAssembliesOnEverything(IReadOnlyList<Subplatform> subplatforms) { Subplatforms = subplatforms; }

    public IReadOnlyList<Subplatform> Subplatforms { get; }

    /// <summary>The subplatform whose assemblies hold the class, or null.</summary>
    public Subplatform FindSubplatformByClass<TClass>() =>
      Subplatforms.FirstOrDefault(s => s.Assemblies.Contains(typeof(TClass).Assembly));
  }
}
