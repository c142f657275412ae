// Stand-in for the vendor platform's CompletionStatisticsManager: the choices of completion items in
// the solution are counted by the code model's completion, which is not here (a host): none is kept.
using JetBrains.Core;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  [SolutionComponent]
  public class CompletionStatisticsManager : ICompletionStatisticsManager
  {
    public void Reset(Unit unit)
    {
    }
  }
}
