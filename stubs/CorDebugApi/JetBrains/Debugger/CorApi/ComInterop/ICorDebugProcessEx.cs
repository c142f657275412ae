// Stand-in for the vendor's ICorDebug wrappers (ICorDebugProcessEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Plain accessors of the debuggee process over the interfaces' methods.</summary>
  public static class ICorDebugProcessEx
  {
    public static IEnumerable<ICorDebugThread> GetThreads(this ICorDebugProcess process) =>
      ResultEx.Get(process.EnumerateThreads(out var threads), threads, "EnumerateThreads") ?? Array.Empty<ICorDebugThread>();

    public static bool HasQueuedCallbacks(this ICorDebugProcess process, ICorDebugThread thread) =>
      ResultEx.Get(process.HasQueuedCallbacks(thread, out var queued), queued, "HasQueuedCallbacks");

    /// <summary>Whether the native thread of the id is not one the runtime knows.</summary>
    public static bool IsNotRuntimeThread(ICorDebugProcess process, int threadId) => process.GetThread((uint)threadId, out _) < 0;

    public static byte[] ReadMemory(ICorDebugProcess process, ulong address, int size)
    {
      var buffer = new byte[size];
      ResultEx.Get(process.ReadMemory(address, (uint)size, buffer, out var read), read, "ReadMemory");
      return read == size ? buffer : buffer.Take((int)read).ToArray();
    }

    public static void WriteCorArrayToMemory(this ICorDebugProcess process, byte[] values, ICorDebugArrayValue array)
    {
      array.GetAddress(out var address).AssertSucceeded("GetAddress");
      array.GetSize(out var size).AssertSucceeded("GetSize");
      // The elements follow the array object's header: the last bytes of the object hold them.
      var start = address + size - (ulong)values.Length;
      process.WriteMemory(start, (uint)values.Length, values, out _).AssertSucceeded("WriteMemory");
    }
  }
}
