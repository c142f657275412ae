// Stand-in for the vendor platform's helper of a solution's interaction context: the machine whose
// file system the solution's paths refer to (this one here).
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public static class SolutionInteractionContextEx
  {
    public static IInteractionContext GetInteractionContext(this ISolution solution) => InteractionContext.SolutionContext;
  }
}
