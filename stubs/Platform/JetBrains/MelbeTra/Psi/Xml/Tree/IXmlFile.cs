// Stand-in for the vendor platform's IXmlFile (a node of the code model: no file is parsed here, so no such node is made): the XML of a file or of a documentation comment, with its tags.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.Xml.Tree
{
  public interface IXmlFile : IXmlTreeNode
  {
    IEnumerable<IXmlTag> InnerTags { get; }
  }
}
