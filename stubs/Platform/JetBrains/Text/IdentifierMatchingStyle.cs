// Stand-in for the vendor platform's IdentifierMatchingStyle: how a filter matches names.

namespace JetBrains.Text
{
  public enum IdentifierMatchingStyle
  {
    Case_insensitive,
    Case_sensitive,
    SUBSTRING,
    CAMEL_HUMPS
  }
}
