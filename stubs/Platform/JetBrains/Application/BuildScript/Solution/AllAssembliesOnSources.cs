// Stand-in for the vendor build system's AllAssembliesOnSources: the assemblies built from the
// sources, handed to build steps by the build system.
using JetBrains.Application.BuildScript.DepsJson;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class AllAssembliesOnSources
  {
    public DepsJsonFile GetDepsJsonFile<TMarker>() => new DepsJsonFile(typeof(TMarker).Assembly.GetName().Name);
  }
}
