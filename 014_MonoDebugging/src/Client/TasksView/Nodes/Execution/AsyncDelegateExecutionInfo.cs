/*
 * Execution info without a stack frame that also carries optional source info for a delegate. The
 * method identity, presentation and user-code flag are passed to and stored by
 * NoFrameExecutionInfo.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.DelegateSubscribers;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client.TasksView.Nodes.Execution
{
  public class AsyncDelegateExecutionInfo : NoFrameExecutionInfo
  {
    public AsyncDelegateExecutionInfo(
      Guid? mvid,
      uint? methodToken,
      [NotNull] MethodSignaturePresentation presentation,
      bool isUserCode,
      DelegateSourceInfo? delegateSourceInfo)
      : base(mvid, methodToken, presentation, isUserCode)
    {
      DelegateSourceInfo = delegateSourceInfo;
    }

    public DelegateSourceInfo? DelegateSourceInfo { get; }
  }
}
