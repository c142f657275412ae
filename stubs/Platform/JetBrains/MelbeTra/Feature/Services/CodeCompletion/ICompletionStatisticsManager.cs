// Stand-in for the vendor platform's ICompletionStatisticsManager: how often each completion item was chosen, which orders the items.
using JetBrains.Core;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public interface ICompletionStatisticsManager
  {
    /// <summary>Forgets all choices.</summary>
    void Reset(Unit unit);
  }
}
