// Stand-in for the vendor platform's Visual Basic IPropertyDeclaration: a property declaration,
// automatic or with accessors.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IPropertyDeclaration : IDeclaration
  {
    bool IsAuto { get; }
  }
}
