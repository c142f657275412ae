using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  public partial class DeOptimizeCallingMethodStepListener
  {
    /// <summary>
    /// Whether the listener de-optimizes at all in this session, decided at the first step into: when the
    /// debugger asks all it can of the runtime, and the runtime can switch a function's optimizations (the
    /// .NET runtime's functions can, the .NET Framework's cannot).
    /// </summary>
    private bool IsApplicable([NotNull] CorStepContext stepContext) =>
      myIsApplicable ??= myCorDebuggerSession.DebugKind == global::Mono.Debugging.Client.DebuggerOptions.DebugKind.Full &&
                         stepContext.Function is ICorDebugFunction5;
  }
}
