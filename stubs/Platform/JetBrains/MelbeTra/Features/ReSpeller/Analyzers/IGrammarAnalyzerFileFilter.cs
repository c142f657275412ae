// Stand-in for the vendor platform's IGrammarAnalyzerFileFilter: a language's filter of the files whose grammar is not checked.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Features.ReSpeller.Analyzers
{
  public interface IGrammarAnalyzerFileFilter
  {
    bool ShouldSkipFile(IFile file);
  }
}
