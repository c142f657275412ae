// Stand-in for the vendor platform's HResultHelpers: the exception a failure code stands for.
using System;
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi
{
  public static class HResultHelpers
  {
    /// <summary>The exception of a failure code; null for a success code.</summary>
    public static Exception GetExceptionIfFailed(int hr) => hr < 0 ? Marshal.GetExceptionForHR(hr) : null;

    /// <summary>Throws the exception of a failure code.</summary>
    public static void Assert(int hr)
    {
      var exception = GetExceptionIfFailed(hr);
      if (exception != null) throw exception;
    }

    /// <summary>Throws, naming the call, when its result is a failure code.</summary>
    public static void Assert(HResults hr, string call)
    {
      if ((int)hr < 0) throw new COMException($"{call} failed: 0x{(int)hr:X8}", (int)hr);
    }
  }
}
