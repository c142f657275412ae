/*
 * A handler with fixed answers: it never stops on failed conditions, always allows evaluation, and
 * does nothing after method calls.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Client
{
  public class NullObjectInteractiveBehaviourHandler : IInteractiveBehaviourHandler
  {
    public bool StopOnFailedConditionalBreakpoint(string failMessage)
    {
      return false;
    }

    public EvaluationAllowedResult CheckEvaluationAllowed(long nativeThreadId)
    {
      return EvaluationAllowedResult.AllowedInstance;
    }

    public void AfterMethodCall()
    {
    }
  }
}
