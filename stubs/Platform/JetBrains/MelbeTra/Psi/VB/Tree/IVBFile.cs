// Stand-in for the vendor platform's IVBFile: the syntax tree of a Visual Basic file.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBFile : IFile
  {
    IEnumerable<IVBNamespaceDeclaration> NamespaceDeclarations { get; }
  }
}
