/*
 * Execution info for an async state machine that has no stack frame but may have a source
 * location. The method identity, presentation and user-code flag go to NoFrameExecutionInfo. The
 * constructor takes the presentation last, whereas the base constructor takes it before the flag.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.TasksView.Nodes.Execution
{
  /// <summary>
  /// Describes a state machine without any associated frame.
  /// </summary>
  public class StateMachineWithoutFrameExecutionInfo : NoFrameExecutionInfo
  {
    public StateMachineWithoutFrameExecutionInfo(
      Guid? mvid,
      uint? methodToken,
      [CanBeNull] SourceLocation sourceLocation,
      bool isUserCode,
      [NotNull] MethodSignaturePresentation presentation)
      : base(mvid, methodToken, presentation, isUserCode)
    {
      SourceLocation = sourceLocation;
    }

    [CanBeNull]
    public SourceLocation SourceLocation { get; }
  }
}
