// Stand-in for the vendor's ICorDebug wrappers (ResultEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using JetBrains.Debugger.CorApi;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Checks of the result codes the wrappers' methods return.</summary>
  public static class ResultEx
  {
    public static bool FAILED(this int hr) => hr < 0;

    public static bool SUCCEEDED(this int hr) => hr >= 0;

    /// <summary>Throws when the code is a failure (negative), with the message before the code.</summary>
    public static void AssertSucceeded(this int hr, string message = null)
    {
      if (hr < 0) throw new COMException($"{message ?? "The call failed"} 0x{hr:X8}", hr);
    }

    /// <summary>Throws the error the factory makes of the message when the code is a failure.</summary>
    public static void ThrowIfFailed(this int hr, string message, Func<string, Exception> error)
    {
      if (hr < 0) throw error($"{message} (0x{hr:X8})");
    }

    public static bool FAILED(this HResult hr) => (int)hr < 0;

    public static bool SUCCEEDED(this HResult hr) => (int)hr >= 0;

    public static void AssertSucceeded(this HResult hr, string message = null) => ((int)hr).AssertSucceeded(message);

    internal static T Get<T>(int hr, T value, string call)
    {
      hr.AssertSucceeded(call);
      return value;
    }
  }
}
