// Stand-in for the vendor platform's IXmlTreeNode (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Xml.Tree
{
  public interface IXmlTreeNode : ITreeNode
  {
    TResult AcceptVisitor<TContext, TResult>(XmlTreeVisitor<TContext, TResult> visitor, TContext context);
  }
}
