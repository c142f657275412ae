// Stand-in for the vendor platform's IXmlTagFooter (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Xml.Tree
{
  public interface IXmlTagFooter : IXmlTreeNode
  {
    ITreeNode EndNode { get; }
  }
}
