// Stand-in for the vendor platform's ITypoAnalyzerFileFilter: a language's filter of the files whose typos are not looked for.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Features.ReSpeller.Analyzers
{
  public interface ITypoAnalyzerFileFilter
  {
    bool ShouldSkipFile(IFile file);
  }
}
