// Stand-in for the vendor platform's IGrammarCheckerData: a piece of text that the grammar checker checks.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Features.ReSpeller.Daemon
{
  public interface IGrammarCheckerData
  {
    DocumentRange Range { get; }
  }
}
