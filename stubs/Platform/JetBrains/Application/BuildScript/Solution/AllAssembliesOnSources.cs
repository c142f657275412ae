// Stand-in for the vendor build system's AllAssembliesOnSources: the assemblies built from the
// sources, handed to build steps by the build system, with the subplatforms they make up.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class AllAssembliesOnSources
  {
    public FileSystemPath ProductHomeDir { get; set; } = FileSystemPath.Empty;
    public IReadOnlyList<SubplatformOnSources> Subplatforms { get; set; } = new SubplatformOnSources[0];

    public DepsJsonFile GetDepsJsonFile<TMarker>() => new DepsJsonFile(typeof(TMarker).Assembly.GetName().Name);

    /// <summary>The dependency file of the marker's program, with the subplatform that holds it.</summary>
    public DepsJsonFile GetDepsJsonFile<TMarker>(out Subplatform subplatform)
    {
      var assembly = typeof(TMarker).Assembly;
      subplatform = Subplatforms.FirstOrDefault(s => s.Assemblies.Contains(assembly)) ?? new Subplatform(Subplatforms.FirstOrDefault()?.Name, new[] { assembly });
      return new DepsJsonFile(assembly.GetName().Name);
    }

    public bool Has(SubplatformName name) => Subplatforms.Any(s => s.Name.Equals(name));
  }
}
