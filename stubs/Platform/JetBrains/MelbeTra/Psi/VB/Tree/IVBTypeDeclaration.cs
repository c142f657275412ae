// Stand-in for the vendor platform's IVBTypeDeclaration: a Visual Basic type's declaration, with its attributes.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBTypeDeclaration : IDeclaration
  {
    IList<IVBAttribute> Attributes { get; }
  }
}
