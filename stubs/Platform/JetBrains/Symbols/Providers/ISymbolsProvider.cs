// Stand-in for the vendor platform's ISymbolsProvider: a source of symbol files for an assembly,
// asked in the order of its priority.
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Util;

namespace JetBrains.Symbols.Providers
{
  public interface ISymbolsProvider
  {
    int Priority { get; }
    ICollection<FileSystemPath> GetPdbFiles(IDebugAssemblyInfo assemblyInfo);
    bool DownloadPdbFile(IDebugAssemblyInfo assemblyInfo, IProgressIndicator progress);
  }
}
