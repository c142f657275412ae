// Stand-in for the vendor platform's extension methods on strings.
namespace JetBrains.Util
{
  public static class StringUtil
  {
    public static bool IsNullOrWhitespace(this string text) => string.IsNullOrWhiteSpace(text);
  }
}
