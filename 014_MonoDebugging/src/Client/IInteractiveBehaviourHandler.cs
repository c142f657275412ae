namespace Mono.Debugging.Client
{
  /// <summary>Asks the user (or answers for them) when the session meets an interactive decision.</summary>
  public interface IInteractiveBehaviourHandler
  {
    /// <summary>Whether to stop at a conditional breakpoint whose condition failed to evaluate.</summary>
    bool StopOnFailedConditionalBreakpoint(string failMessage);

    EvaluationAllowedResult CheckEvaluationAllowed(long nativeThreadId);

    /// <summary>Called after the debugger invoked a method in the debuggee.</summary>
    void AfterMethodCall();
  }
}
