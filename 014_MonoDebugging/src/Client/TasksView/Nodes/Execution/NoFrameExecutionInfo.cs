/*
 * Immutable tasks view execution info for a node that has no stack frame. It names a method by an
 * optional Mvid and metadata token, together with its signature presentation and a user-code flag.
 */
using System;
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.TasksView.Nodes.Execution;

public class NoFrameExecutionInfo : ITasksViewNodeExecutionInfo
{
  public NoFrameExecutionInfo(
    Guid? mvid,
    uint? methodToken,
    [NotNull] MethodSignaturePresentation presentation,
    bool isUserCode)
  {
    Mvid = mvid;
    MethodToken = methodToken;
    Presentation = presentation;
    IsUserCode = isUserCode;
  }

  public Guid? Mvid { get; }

  public uint? MethodToken { get; }

  [NotNull]
  public MethodSignaturePresentation Presentation { get; }

  public bool IsUserCode { get; }
}
