// Stand-in for the vendor platform's IXmlTagHeader (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Xml.Tree
{
  public interface IXmlTagHeader : IXmlTreeNode
  {
    ITreeNode Name { get; }
    ITreeNode EndNode { get; }
  }
}
