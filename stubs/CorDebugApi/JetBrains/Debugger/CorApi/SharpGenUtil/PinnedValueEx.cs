// Stand-in for the vendor's ICorDebug wrappers (PinnedValueEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using JetBrains.Debugger.CorApi.ComInterop;

namespace JetBrains.Debugger.CorApi.SharpGenUtil
{
  public static class PinnedValueEx
  {
    /// <summary>Pins the value: an object the value refers to gets a strong handle.</summary>
    public static PinnedICorDebugValueCookie<T> GetPinnedValueCookie<T>(this T value) where T : class, ICorDebugValue
    {
      if (value is ICorDebugReferenceValue reference && reference.Dereference(out var target) >= 0 &&
          target is ICorDebugHeapValue2 heapValue && heapValue.CreateHandle(CorDebugHandleType.HANDLE_STRONG, out var handle) >= 0)
        return new PinnedICorDebugValueCookie<T>(handle as T ?? value, handle);
      return new PinnedICorDebugValueCookie<T>(value, null);
    }
  }
}
