namespace Mono.Debugging.Client.Steppers
{
  /// <summary>What a step handler decides once a step completed.</summary>
  public enum StepHandleResult
  {
    /// <summary>Stop here (unless a later handler decides otherwise).</summary>
    ContinueBreaking,
    /// <summary>The name the handlers give "no decision of their own": the stop stands.</summary>
    None = ContinueBreaking,
    /// <summary>Resume the debuggee instead of stopping.</summary>
    ContinueExecution,
    /// <summary>Step out of the current frame.</summary>
    StepOut,
    /// <summary>Step into again over the current sequence point's range.</summary>
    StepRangeInto,
    /// <summary>Step into again.</summary>
    StepInto,
    /// <summary>Step over again.</summary>
    StepOver,
  }
}
