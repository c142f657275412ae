// Stand-in for the vendor platform's IClassDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IClassDeclaration : IClassLikeDeclaration
  {
    new IClass DeclaredElement { get; }
  }
}
