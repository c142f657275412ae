// Stand-in for the vendor platform's IXamlAttribute: an attribute of a XAML tag (no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Xml.Tree;

namespace JetBrains.MelbeTra.Psi.Xaml.Tree
{
  public interface IXamlAttribute : IXmlTreeNode
  {
  }
}
