// Stand-in for the vendor platform's UsagesContextHighlighterAvailabilityComponent: whether the usages of the symbol under the caret are highlighted in a file (a product's component derives from it).
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Daemon.CSharp.ContextHighlighters
{
  public abstract class UsagesContextHighlighterAvailabilityComponent
  {
    public abstract bool IsAvailable(IPsiSourceFile psiSourceFile);
  }
}
