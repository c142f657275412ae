// Stand-in for the vendor platform's MatcherFactory: makes the matcher of a filter.

namespace JetBrains.Text
{
  public static class MatcherFactory
  {
    public static IdentifierMatcher Create(string filter, IdentifierMatchingStyle style, TypoCorrectionType typoCorrection) =>
      new IdentifierMatcher(filter, style, typoCorrection);
  }
}
