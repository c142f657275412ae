// Stand-in for the vendor platform's ICodeFoldingProcessor: finds the foldings of a language's tree in a walk.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Daemon.CodeFolding
{
  public interface ICodeFoldingProcessor : IRecursiveElementProcessor<FoldingHighlightingConsumer>
  {
  }
}
