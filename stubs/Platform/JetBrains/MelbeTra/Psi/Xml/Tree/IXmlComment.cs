// Stand-in for the vendor platform's IXmlComment: a comment of an XML file (no file is parsed here, so no such node is made).

namespace JetBrains.MelbeTra.Psi.Xml.Tree
{
  public interface IXmlComment : IXmlTreeNode
  {
  }
}
