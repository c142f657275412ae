// Stand-in for the vendor platform's C# IPropertyDeclaration: a property declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IPropertyDeclaration : IAccessorOwnerDeclaration, IExpressionBodyOwnerDeclaration
  {
  }
}
