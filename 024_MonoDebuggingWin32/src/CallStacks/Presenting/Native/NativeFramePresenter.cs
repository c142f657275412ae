/*
 * Gives every native frame the same fixed placeholder signature, and reads nothing from the frame
 * itself.
 */
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Native;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class NativeFramePresenter
{
  public MethodSignaturePresentation CreatePresentation()
  {
    return MethodSignaturePresentation.ForMethod("[Native frame]");
  }
}
