// Stand-in for the vendor platform's CachingLexerService: the lexer of an editor's file (a language's lexer: none is here, so there is none).
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Psi.CachingLexers
{
  [SolutionComponent]
  public class CachingLexerService
  {
    public CachingLexer GetCachingLexer(ITextControl textControl, IPsiSourceFile sourceFile) => null;
  }
}
