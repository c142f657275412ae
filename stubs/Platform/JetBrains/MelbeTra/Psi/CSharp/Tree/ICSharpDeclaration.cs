// Stand-in for the vendor platform's ICSharpDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpDeclaration : ICSharpTreeNode, IDeclaration
  {
    ICSharpIdentifier NameIdentifier { get; }
  }
}
