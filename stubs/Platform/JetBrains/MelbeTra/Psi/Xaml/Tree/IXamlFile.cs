// Stand-in for the vendor platform's IXamlFile: the tree of a XAML file in the code model.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Xaml.Tree
{
  public interface IXamlFile : IFile
  {
  }
}
