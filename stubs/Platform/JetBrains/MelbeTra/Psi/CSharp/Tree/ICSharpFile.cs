// Stand-in for the vendor platform's ICSharpFile: the syntax tree of a C# file.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpFile : IFile
  {
    IEnumerable<ICSharpNamespaceDeclaration> NamespaceDeclarations { get; }
    IUsingList ImportsList { get; }
    /// <summary>The top-level statements of the file, null where it has none.</summary>
    ITreeNode TopLevelCode { get; }
    PreProcessingDirectivesInFile GetPreprocessorConditionals();
    /// <summary>The usings that apply to the file, those from elsewhere (global usings) included.</summary>
    IEnumerable<IUsingDirective> GetEffectiveUsingDirectives();
  }
}
