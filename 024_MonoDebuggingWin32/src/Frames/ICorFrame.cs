using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Frames
{
  /// <summary>A frame of a thread's call stack: managed (IL), native or internal to the runtime.</summary>
  public interface ICorFrame : IEquatable<ICorFrame>
  {
    [CanBeNull] ICorDebugFunction GetFunctionSafe();

    [NotNull] ICorDebugFunction GetFunction();

    /// <summary>The token of the frame's method; 0 when it has none.</summary>
    uint GetFunctionTokenSafe();

    ICorDebugFrameEx.CorFrameType GetFrameType();

    /// <summary>The runtime's frame; null for a frame that is not on the stack (of an exception's trace).</summary>
    [CanBeNull] ICorDebugFrame GetCorDebugFrame();

    bool IsJustMyCodeFrame();

    [CanBeNull] ICorFrame GetCallerSafe();

    /// <summary>Whether the frame is of an exception's stack trace rather than of the live stack.</summary>
    bool IsExceptionTrace { get; }
  }
}
