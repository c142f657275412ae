// Stand-in for the vendor's ICorDebug wrappers (ICorDebugThreadEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Plain accessors of threads over the interfaces' methods.</summary>
  public static class ICorDebugThreadEx
  {
    public static uint GetThreadId(this ICorDebugThread thread) => ResultEx.Get(thread.GetID(out var id), id, "GetID");

    public static ICorDebugAppDomain GetAppDomain(this ICorDebugThread thread) => ResultEx.Get(thread.GetAppDomain(out var appDomain), appDomain, "GetAppDomain");

    public static ICorDebugProcess GetProcess(this ICorDebugThread thread) => ResultEx.Get(thread.GetProcess(out var process), process, "GetProcess");

    /// <summary>The thread's top frame; null when it has no managed frame.</summary>
    public static ICorDebugFrame GetActiveFrame(this ICorDebugThread thread) => thread.GetActiveFrame(out var frame) >= 0 ? frame : null;

    public static ICorDebugChain GetActiveChain(this ICorDebugThread thread) => ResultEx.Get(thread.GetActiveChain(out var chain), chain, "GetActiveChain");

    public static CorDebugThreadState GetDebugState(this ICorDebugThread thread) => ResultEx.Get(thread.GetDebugState(out var state), state, "GetDebugState");

    /// <summary>The exception the thread is throwing; null when it throws none.</summary>
    public static ICorDebugValue GetCurrentException(this ICorDebugThread thread) => thread.GetCurrentException(out var exception) >= 0 ? exception : null;

    public static ICorDebugExceptionObjectValue GetCorDebugExceptionObjectValue(this ICorDebugThread thread)
    {
      var exception = thread.GetCurrentException();
      if (exception is ICorDebugReferenceValue reference && reference.Dereference(out var target) >= 0)
        exception = target;
      return exception as ICorDebugExceptionObjectValue;
    }

    public static ICorDebugEval CreateEval(this ICorDebugThread thread) => ResultEx.Get(thread.CreateEval(out var eval), eval, "CreateEval");

    public static ICorDebugStepper CreateStepper(this ICorDebugThread thread) => ResultEx.Get(thread.CreateStepper(out var stepper), stepper, "CreateStepper");
  }
}
