using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>
  /// Smart step into: a step into that enters a call the line makes before the chosen one steps out of it
  /// and into the next call, until the chosen call is entered; there (or anywhere the line's method is left
  /// otherwise) the step stops and the choice ends.
  /// </summary>
  public abstract class SmartStepIntoHandler<TThread, TAfterStepState, TStepContext> : IStepHandler<TThread, TAfterStepState, TStepContext>
    where TThread : class
    where TAfterStepState : AfterStepState<TThread, TStepContext>
    where TStepContext : StepContext<TThread>
  {
    private readonly ILogger myLogger;

    protected SmartStepIntoHandler([NotNull] IDebuggerSession session, [NotNull] ILogger logger)
    {
      Session = session;
      myLogger = logger;
    }

    [NotNull] protected IDebuggerSession Session { get; }

    [Injected]
    public SmartStepIntoChoices Choices { get; protected internal set; }

    public int Priority => 0;

    public StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState initialSteppingState)
    {
      var threadId = state.GetThreadId();
      var info = Choices.GetSmartStepIntoInfo(threadId);
      if (info == null)
        return StepHandleResult.None;

      var frames = state.EnumerateCallStackElements().Take(2).ToList();
      // Entered a call: its caller, the line's method, waits at the call's instruction.
      if (state.IsStepIn() && frames.ElementAtOrDefault(1) is { } caller && caller.MetadataToken == info.MethodToken &&
          caller.IlOffset < info.Element.Offset)
      {
        myLogger.Verbose($"Smart step into {info.Element}: leaving the call at IL_{caller.IlOffset:x4}");
        return StepHandleResult.StepOut;
      }

      // Back in the line's method before the chosen call: into the next call.
      if (state.IsStepOut() && frames.FirstOrDefault() is { } top && top.MetadataToken == info.MethodToken && top.IlOffset <= info.Element.Offset)
        return StepHandleResult.StepInto;

      Choices.Clear(threadId);
      return StepHandleResult.None;
    }
  }
}
