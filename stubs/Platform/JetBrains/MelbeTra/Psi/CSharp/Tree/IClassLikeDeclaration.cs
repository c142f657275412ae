// Stand-in for the vendor platform's IClassLikeDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IClassLikeDeclaration : IMemberOwnerDeclaration, ICSharpTypeDeclaration
  {
    IClassBody Body { get; }
  }
}
