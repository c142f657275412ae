/*
 * Registers the Cor-debugger frame filterer, handing the session and every IFrameFilterer for
 * ICorFrame, such as the async filterer, to the base class.
 */
using System.Collections.Generic;
using Mono.Debugging.Autofac;
using Mono.Debugging.Filtering;
using Mono.Debugging.Win32.Frames;
using JetBrains.Annotations;

namespace Mono.Debugging.Win32.Filtering;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorFramesFilterer : FramesFilterer<ICorFrame>
{
  public CorFramesFilterer(
    [NotNull] CorDebuggerSession debuggerSession,
    [NotNull] IEnumerable<IFrameFilterer<ICorFrame>> frameFilterers)
    : base(debuggerSession, frameFilterers)
  {
  }
}
