// Stand-in for the vendor platform's IDocCommentBlock: a documentation comment of a declaration.
using System.Xml;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IDocCommentBlock : ITreeNode
  {
    /// <summary>The comment's XML, for the member it documents.</summary>
    XmlNode GetXML(ITypeMember member);
  }
}
