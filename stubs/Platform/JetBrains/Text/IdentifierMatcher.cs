// Stand-in for the vendor platform's IdentifierMatcher: whether a name matches what a user typed:
// the whole name (case-sensitive or not), or a name that holds the text (ignoring case), or whose
// typed capitals start the name's words in order (camel humps).
using System;
using System.Linq;

namespace JetBrains.Text
{
  public sealed class IdentifierMatcher
  {
    private readonly string myPattern;
    private readonly IdentifierMatchingStyle myStyle;

    public IdentifierMatcher(string pattern) : this(pattern, IdentifierMatchingStyle.SUBSTRING, TypoCorrectionType.NONE) { }

    public IdentifierMatcher(string pattern, IdentifierMatchingStyle style, TypoCorrectionType typoCorrection)
    {
      myPattern = pattern ?? "";
      myStyle = style;
    }

    public bool Matches(string name)
    {
      name ??= "";
      if (myStyle == IdentifierMatchingStyle.Case_sensitive) return name.Equals(myPattern, StringComparison.Ordinal);
      if (myStyle == IdentifierMatchingStyle.Case_insensitive) return name.Equals(myPattern, StringComparison.OrdinalIgnoreCase);
      if (name.IndexOf(myPattern, StringComparison.OrdinalIgnoreCase) >= 0) return true;
      if (myStyle != IdentifierMatchingStyle.CAMEL_HUMPS || myPattern.Length == 0) return false;
      var humps = new string(name.Where((c, i) => char.IsUpper(c) || i == 0).ToArray());
      return humps.IndexOf(myPattern, StringComparison.OrdinalIgnoreCase) >= 0;
    }
  }
}
