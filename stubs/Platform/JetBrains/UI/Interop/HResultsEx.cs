// Stand-in for the vendor platform's HResultsEx: checks of the result codes of native calls.
using System.Runtime.InteropServices;

namespace JetBrains.UI.Interop
{
  public static class HResultsEx
  {
    /// <summary>Throws when the code is a failure (negative), with the message before the code.</summary>
    public static void AssertSucceeded(int result, string message = null)
    {
      if (result < 0) throw new COMException($"{message} 0x{result:X8}", result);
    }
  }
}
