// Stand-in for the vendor platform's XML of a documentation comment: the comment's text as an XML file.
using JetBrains.MelbeTra.Psi.Xml.Tree;

namespace JetBrains.MelbeTra.Psi.Xml.XmlDocComments
{
  public interface IDocCommentXmlPsi
  {
    IXmlFile XmlFile { get; }
  }
}
