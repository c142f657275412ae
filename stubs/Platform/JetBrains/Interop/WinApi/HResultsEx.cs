// Stand-in for the vendor platform's HResults helpers: the text shown for a result code.
using System;
using System.Text;

namespace JetBrains.Interop.WinApi
{
  public static class HResultsEx
  {
    /// <summary>Whether the code is a success (S_OK, S_FALSE, ...): its sign bit is clear.</summary>
    public static bool Succeeded(this HResults hr) => (int)hr >= 0;

    /// <summary>Writes the code's name when it has one, and the code in hex.</summary>
    public static void GetDisplayTextForHr(this HResults hr, StringBuilder builder)
    {
      if (Enum.IsDefined(typeof(HResults), hr))
        builder.Append(hr).Append(' ');
      builder.Append("0x").Append(((uint)hr).ToString("X8"));
    }
  }
}
