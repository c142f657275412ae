using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Frames
{
  /// <summary>A frame the runtime itself puts on the stack (a transition, an evaluation).</summary>
  public interface ICorInternalFrame : ICorFrame
  {
    CorDebugInternalFrameType GetInternalFrameType();
  }
}
