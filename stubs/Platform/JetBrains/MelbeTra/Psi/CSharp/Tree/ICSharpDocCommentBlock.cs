// Stand-in for the vendor platform's ICSharpDocCommentBlock (a node of the code model: no C# file is parsed here, so the parser makes no such node): a C# documentation comment, with the XML of its text.
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xml.XmlDocComments;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpDocCommentBlock : IDocCommentBlock, ICSharpTreeNode
  {
    IDocCommentXmlPsi GetXmlPsi();
  }
}
