// Stand-in for the vendor platform's XmlDocLanguage: the language of XML documentation comments.

namespace JetBrains.MelbeTra.Psi.Xml.XmlDocComments
{
  public class XmlDocLanguage : KnownLanguage
  {
    public static readonly XmlDocLanguage Instance = new XmlDocLanguage();
    protected XmlDocLanguage() : base("XMLDOC") { }
  }
}
