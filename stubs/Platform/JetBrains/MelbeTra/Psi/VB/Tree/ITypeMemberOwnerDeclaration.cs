// Stand-in for the vendor platform's Visual Basic ITypeMemberOwnerDeclaration: a declaration that holds members (a type).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface ITypeMemberOwnerDeclaration : IDeclaration
  {
  }
}
