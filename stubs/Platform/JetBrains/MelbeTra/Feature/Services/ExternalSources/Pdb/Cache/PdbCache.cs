// Stand-in for the vendor platform's PdbCache: the symbols read for the assemblies of the solution,
// read again for the given assembly files when their symbols change. The stand-in keeps no symbols
// of its own: the symbols providers are asked each time, so a rescan has nothing to drop.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.ExternalSources.Pdb.Cache
{
  [SolutionComponent]
  public class PdbCache
  {
    public void RescanSync(ICollection<FileSystemPath> assemblyFiles)
    {
    }
  }
}
