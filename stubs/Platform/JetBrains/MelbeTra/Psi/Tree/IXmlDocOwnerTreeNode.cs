// Stand-in for the vendor platform's IXmlDocOwnerTreeNode: a node whose documentation is XML.
using System.Xml;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IXmlDocOwnerTreeNode : ITreeNode
  {
    XmlNode GetXMLDoc(bool inherit);
  }
}
