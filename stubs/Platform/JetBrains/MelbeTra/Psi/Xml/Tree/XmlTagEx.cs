// Stand-in for the vendor platform's helpers of an XML tag: its full name, with its namespace prefix.
namespace JetBrains.MelbeTra.Psi.Xml.Tree
{
  public static class XmlTagEx
  {
    public static string GetFullTagName(this IXmlTag tag) => tag.Header.Name.GetText();
  }
}
