// Stand-in for the vendor platform's IMethodDeclarationTreeNodeProvider: a language's service that
// finds the method declaration at a range of a file.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public interface IMethodDeclarationTreeNodeProvider
  {
    ITreeNode GetMethodDeclarationTreeNode(IPsiSourceFile sourceFile, DocumentRange range);
  }
}
