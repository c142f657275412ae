// Stand-in for the vendor platform's ICSharpFile: the syntax tree of a C# file.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpFile : IFile
  {
    IEnumerable<ICSharpNamespaceDeclaration> NamespaceDeclarations { get; }
    IUsingList ImportsList { get; }
  }
}
