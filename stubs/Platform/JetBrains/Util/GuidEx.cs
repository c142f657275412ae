// Stand-in for the vendor platform's Guid helpers.
using System;

namespace JetBrains.Util
{
  public static class GuidEx
  {
    /// <summary>The guid in upper case, with dashes ("D" format).</summary>
    public static string ToUpperString(this Guid guid) => guid.ToString("D").ToUpperInvariant();

    /// <summary>The guid in upper case, with dashes and braces ("B" format).</summary>
    public static string ToUpperCurlyString(this Guid guid) => guid.ToString("B").ToUpperInvariant();
  }
}
