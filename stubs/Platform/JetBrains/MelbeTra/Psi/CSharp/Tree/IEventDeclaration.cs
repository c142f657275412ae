// Stand-in for the vendor platform's C# IEventDeclaration: an event declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IEventDeclaration : IAccessorOwnerDeclaration
  {
    TreeNodeEnumerable<IAccessorDeclaration> AccessorDeclarationsEnumerable { get; }
  }
}
