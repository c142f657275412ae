// Stand-in for the vendor platform's IdentifierMatcher: whether a name matches a filter.

namespace JetBrains.Text
{
  public class IdentifierMatcher
  {
    public IdentifierMatcher(string filter, IdentifierMatchingStyle style)
    {
      Filter = filter;
      Style = style;
    }

    public string Filter { get; }
    public IdentifierMatchingStyle Style { get; }

    public bool Matches(string name) =>
      name != null && name.Equals(Filter, Style == IdentifierMatchingStyle.Case_sensitive ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase);
  }
}
