// Stand-in for the vendor platform's XmlUnescape: the text of an XML-escaped string.
namespace JetBrains.Util.Text
{
  public static class XmlUnescape
  {
    public static string Value(string escaped) =>
      escaped?.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
  }
}
