// Stand-in for the vendor platform's LocateCompileElementsUtil: the declaration at the caret of an
// editor, of the file's syntax tree (the stand-in's files have none).
using System.Linq;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Navigation.ContextSearches
{
  public static class LocateCompileElementsUtil
  {
    public static IDeclaration GetCompiledElementDeclaration(PsiEditorView view)
    {
      var offset = view.TextControl.Caret.Position.Value.Offset;
      return view.SourceFile == null ? null : view.SourceFile.GetPsiServices().Files.GetPsiFiles(view.SourceFile)
        .SelectMany(file => file.Descendants<IDeclaration>())
        .LastOrDefault(declaration => declaration.GetDocumentRange().TextRange.Contains(offset));
    }
  }
}
