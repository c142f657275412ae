/*
 * Wraps a native ICorDebugNativeFrame as a Cor frame that exposes its instruction pointer and
 * reports the native frame type. Equality and hash code are based on the wrapped COM frame, so two
 * wrappers around the same native frame compare equal.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Util;
using Mono.Debugging.Client;

namespace Mono.Debugging.Win32.Frames;

internal sealed class CorNativeFrame : CorFrameBase, ICorNativeFrame
{
  private readonly ICorDebugNativeFrame myFrame;

  public CorNativeFrame(DebuggerOptions.DebugKind kind, ICorDebugNativeFrame frame) : base(kind, frame)
  {
    myFrame = frame;
  }

  public uint GetIP()
  {
    myFrame.GetIP(out uint ip);
    return ip;
  }

  #region Equality

  public override bool Equals(object obj)
  {
    return obj is CorNativeFrame other && Equals(other);
  }

  private bool Equals(CorNativeFrame other)
  {
    // The exact-type check keeps this equality from holding against instances of other frame
    // types.
    return GetType() == other.GetType() && Equals(myFrame, other.myFrame);
  }

  public override int GetHashCode()
  {
    return myFrame != null ? myFrame.GetHashCode() : 0;
  }

  #endregion

  public override ICorDebugFrameEx.CorFrameType GetFrameType() => ICorDebugFrameEx.CorFrameType.NativeFrame;

  public override bool Equals(ICorFrame other)
  {
    return other is CorNativeFrame corNativeFrame && Equals(corNativeFrame);
  }
}
