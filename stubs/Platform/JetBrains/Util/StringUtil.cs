// Stand-in for the vendor platform's StringUtil: string helpers.
namespace JetBrains.Util
{
  public static class StringUtil
  {
    public static bool IsNullOrWhitespace(this string text) => string.IsNullOrWhiteSpace(text);

    public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);
  }
}
