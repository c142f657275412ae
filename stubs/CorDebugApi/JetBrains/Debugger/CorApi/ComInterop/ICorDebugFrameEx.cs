// Stand-in for the vendor's ICorDebug wrappers (ICorDebugFrameEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Plain accessors of frames and functions over the interfaces' methods.</summary>
  public static class ICorDebugFrameEx
  {
    /// <summary>The kind of a frame of a call stack.</summary>
    public enum CorFrameType
    {
      ILFrame,
      NativeFrame,
      Internal,
      Managed = ILFrame,
      Native = NativeFrame,
      ET_NATIVE = NativeFrame
    }

    public static uint GetToken(this ICorDebugFunction function) => ResultEx.Get(function.GetToken(out var token), token, "GetToken");

    public static ICorDebugModule GetModule(this ICorDebugFunction function) => ResultEx.Get(function.GetModule(out var module), module, "GetModule");

    public static ICorDebugClass GetClass(this ICorDebugFunction function) => ResultEx.Get(function.GetClass(out var @class), @class, "GetClass");

    public static ICorDebugCode GetNativeCode(this ICorDebugFunction function) => ResultEx.Get(function.GetNativeCode(out var code), code, "GetNativeCode");

    public static ICorDebugThread GetThread(this ICorDebugChain chain) => ResultEx.Get(chain.GetThread(out var thread), thread, "GetThread");

    public static ICorDebugCode GetILCode(this ICorDebugFunction function) => ResultEx.Get(function.GetILCode(out var code), code, "GetILCode");

    public static HResult TryGetILCode(this ICorDebugFunction function, out ICorDebugCode code) => (HResult)function.GetILCode(out code);

    public static ICorDebugFunction GetFunction(this ICorDebugFrame frame) => ResultEx.Get(frame.GetFunction(out var function), function, "GetFunction");

    public static ICorDebugFunction GetFunctionSafe(this ICorDebugFrame frame) => frame != null && frame.GetFunction(out var function) >= 0 ? function : null;

    public static ICorDebugFrame GetCallerSafe(this ICorDebugFrame frame) => frame != null && frame.GetCaller(out var caller) >= 0 ? caller : null;

    public static ICorDebugChain GetChain(this ICorDebugFrame frame) => ResultEx.Get(frame.GetChain(out var chain), chain, "GetChain");

    public static (uint, CorDebugMappingResult) GetIPAndMappingResult(this ICorDebugILFrame frame) =>
      ResultEx.Get(frame.GetIP(out var ip, out var mappingResult), (ip, mappingResult), "GetIP");

    public static uint GetIP(this ICorDebugNativeFrame frame) => ResultEx.Get(frame.GetIP(out var ip), ip, "GetIP");

    /// <summary>
    /// The IL offsets of a frame an exception recorded: the one whose native code holds the frame's
    /// instruction pointer, and the one that follows it in native code (-1 where there is none).
    /// </summary>
    public static (int exactIp, int nextIp) GetILOffsetOfExceptionFrame(this CorDebugExceptionObjectStackFrame frame)
    {
      if (frame.pModule == null || frame.pModule.GetFunctionFromToken(frame.methodDef, out var function) < 0 ||
          function.GetNativeCode(out var code) < 0 || code.GetAddress(out var start) < 0 || code.GetILToNativeMapping(out var map) < 0 ||
          map == null || frame.ip < start)
        return (-1, -1);
      var nativeOffset = frame.ip - start;
      var ordered = map.OrderBy(entry => entry.nativeStartOffset).ToList();
      var index = ordered.FindIndex(entry => entry.nativeStartOffset <= nativeOffset && nativeOffset < entry.nativeEndOffset);
      if (index == -1)
        return (-1, -1);
      return ((int)ordered[index].ilOffset, index + 1 < ordered.Count ? (int)ordered[index + 1].ilOffset : -1);
    }

    public static CorDebugInternalFrameType GetInternalFrameType(this ICorDebugInternalFrame frame) =>
      ResultEx.Get(frame.GetFrameType(out var type), type, "GetFrameType");
  }
}
