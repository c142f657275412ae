// Stand-in for the vendor platform's symbols information of an assembly: where its symbols file is.
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.Pdb
{
  public sealed class PdbInformation
  {
    public PdbInformation(FileSystemPath pdbPath) => PdbPath = pdbPath;

    public FileSystemPath PdbPath { get; }
  }
}
