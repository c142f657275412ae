// Stand-in for the vendor's ICorDebug wrappers (PinnedICorDebugValueCookie): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using JetBrains.Debugger.CorApi.ComInterop;

namespace JetBrains.Debugger.CorApi.SharpGenUtil
{
  /// <summary>
  /// Keeps a value of the debuggee alive across its runs: a reference value is held through a strong
  /// handle, disposed with the cookie; any other value is held as it is.
  /// </summary>
  public sealed class PinnedICorDebugValueCookie<T> : IDisposable where T : class, ICorDebugValue
  {
    private readonly ICorDebugHandleValue myHandle;

    public PinnedICorDebugValueCookie(T value, ICorDebugHandleValue handle)
    {
      Value = value;
      myHandle = handle;
    }

    public T Value { get; }

    public void Dispose() => myHandle?.Dispose();
  }
}
