/*
 * Extension method that says whether a completion status stems from Roslyn recompilation.
 */
namespace Mono.Debugging.Backend.DFA
{
  public static class DFACompletionStatusUtils
  {
    public static bool IsExceptionCausedByRoslynRecompilation(this DFACompletionStatus status)
    {
      // Exactly three statuses yield true; every other value falls through to false.
      switch (status)
      {
        case DFACompletionStatus.IncompatibleSolutionPdb:
        case DFACompletionStatus.ExpressionNodeNotFound:
        case DFACompletionStatus.EmitFailed:
          return true;
      }
      return false;
    }
  }
}
