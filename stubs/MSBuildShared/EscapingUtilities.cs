// Stand-in for MSBuild's internal EscapingUtilities: writes the characters that MSBuild gives a
// meaning to in item and property values as %XX, so that a value passes through unchanged.
using System.Text;

namespace Microsoft.Build.Shared
{
  public static class EscapingUtilities
  {
    private const string SpecialCharacters = "%*?@$();'";

    public static string Escape(string unescapedString)
    {
      if (string.IsNullOrEmpty(unescapedString)) return unescapedString;
      var escaped = new StringBuilder(unescapedString.Length);
      foreach (var c in unescapedString)
        if (SpecialCharacters.IndexOf(c) >= 0) escaped.Append('%').Append(((int) c).ToString("x2"));
        else escaped.Append(c);
      return escaped.ToString();
    }
  }
}
