using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Interop.WinApi;

namespace Mono.Debugging.Win32.Utils
{
  /// <summary>Checks of the result codes of the runtime's debugging API.</summary>
  public static class CorHResultUtil
  {
    /// <summary>Whether the code is one of the results.</summary>
    public static bool IsOneOfHResults(this int hr, [NotNull] params HResults[] results) => results.Any(x => (int)x == hr);

    /// <summary>Throws the error made from the message and the code when the code is a failure.</summary>
    public static void ThrowIfFailed(int hr, [NotNull] string message, [NotNull] Func<string, Exception> error) =>
      JetBrains.Debugger.CorApi.ComInterop.ResultEx.ThrowIfFailed(hr, message, error);
  }
}
