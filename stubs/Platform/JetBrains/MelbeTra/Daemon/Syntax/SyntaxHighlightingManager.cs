// Stand-in for the vendor platform's SyntaxHighlightingManager: a language's service that gives the
// syntax-highlighting processor of a file (null: none).
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Daemon.Syntax
{
  public abstract class SyntaxHighlightingManager
  {
    public abstract SyntaxHighlightingProcessor CreateProcessor(IPsiSourceFile sourceFile, IFile psiFile);
  }
}
