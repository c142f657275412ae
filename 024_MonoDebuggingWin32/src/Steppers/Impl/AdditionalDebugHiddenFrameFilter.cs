/*
 * Decides whether a stack frame should be skipped by asking a set of injected providers whether
 * the frame's method is hidden. A frame is skipped only when it wraps a Cor frame, its metadata
 * method resolves, and at least one provider reports that method as hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class AdditionalDebugHiddenFrameFilter : IFrameFilter
  {
    private CorDebuggerSession mySession;
    private readonly List<IAdditionalDebuggerHiddenProvider> myDebuggerHiddenProviders;

    public AdditionalDebugHiddenFrameFilter(
      CorDebuggerSession session,
      IEnumerable<IAdditionalDebuggerHiddenProvider> debuggerHiddenProviders)
    {
      mySession = session;
      // The injected sequence is materialized once, so each SkipFrame call checks a fixed list
      // with List.Exists.
      myDebuggerHiddenProviders = debuggerHiddenProviders.ToList();
    }

    public bool SkipFrame(IStackFrame frame)
    {
      // Frames that do not wrap a Cor frame are never skipped by this filter, and neither are
      // frames whose method cannot be resolved.
      if (!(frame is IStackFrame<ICorFrame> corFrame))
        return false;

      var method = CorMetadataUtil.GetMetadataMethod(mySession, corFrame.Frame);
      if (method == null)
        return false;

      return myDebuggerHiddenProviders.Exists(debuggerHiddenProvider => debuggerHiddenProvider.IsHidden(method));
    }
  }
}
