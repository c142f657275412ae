/*
 * Supplies async frames for the soft debugger through the shared base provider, built only from
 * the logger. Its check for whether a frame is an async state machine's step method answers false
 * for every frame, so no frame qualifies here.
 */
using Debugger.Common.FormatCodeModel;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.ValuesFormatting;
using Mono.Debugger.Soft;
using Mono.Debugging.Soft.CallStacks;
using Mono.Debugging.Soft.MetadataLite;
using Mono.Debugging.Soft.Utils;
using Mono.Debugging.Soft.Values;

using JetBrains.Util;

namespace Mono.Debugging.Soft.CallStacks.Async
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftAsyncFramesProvider : AsyncFramesProviderBase<StackFrame, Value>
  {
    public SoftAsyncFramesProvider(ILogger logger) : base(logger)
    {
    }

    protected override bool IsFrameMoveNextMethod(IStackFrame<StackFrame> frame)
    {
      return false;
    }
  }
}
