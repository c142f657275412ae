/*
 * Wraps a frame the runtime placed on the stack. It reports the frame's internal type, and two
 * wrappers are equal only when both are internal frames over equal runtime frames.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Win32.Frames
{
  /// <summary>A frame the runtime put on a thread's live call stack.</summary>
  public sealed class CorInternalFrame : CorFrameBase, ICorInternalFrame
  {
    private readonly ICorDebugInternalFrame myFrame;

    public CorInternalFrame(DebugKind kind, ICorDebugInternalFrame frame) : base(kind, frame) => myFrame = frame;

    public CorDebugInternalFrameType GetInternalFrameType() => myFrame.GetInternalFrameType();

    public override ICorDebugFrameEx.CorFrameType GetFrameType() => ICorDebugFrameEx.CorFrameType.Internal;

    public override bool Equals(ICorFrame other) => other is CorInternalFrame frame && Equals(myFrame, frame.myFrame);

    public override bool Equals(object obj) => obj is ICorFrame other && Equals(other);

    /// <summary>
    /// Hashes the wrapped frame so that equal wrappers hash alike.
    /// </summary>
    public override int GetHashCode() => myFrame.GetHashCode();
  }
}
