// Stand-in for the vendor platform's TextControlToPsi: the nodes of a document's syntax trees at an
// offset of the document, from the innermost out.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Util
{
  public static class TextControlToPsi
  {
    /// <summary>The innermost declaration at the offset, or null.</summary>
    public static IDeclaration GetDeclaration(ISolution solution, DocumentOffset offset) => GetElements<IDeclaration>(solution, offset).FirstOrDefault();

    /// <summary>The elements that the code at the offset declares or refers to (declared ones, here), and whether any was found.</summary>
    public static IEnumerable<IDeclaredElement> GetDeclaredElements(ISolution solution, DocumentOffset offset, SourceFilesMask mask, out bool isFound)
    {
      var elements = GetElements<IDeclaration>(solution, offset).Select(declaration => declaration.DeclaredElement).Where(element => element != null).ToList();
      isFound = elements.Count != 0;
      return elements;
    }

    public static IEnumerable<IDeclaredElement> GetDeclaredElements(ISolution solution, DocumentOffset offset, out bool isFound) =>
      GetDeclaredElements(solution, offset, SourceFilesMask.ALL_FILES, out isFound);

    /// <summary>The innermost node of type T at the editor's caret, or null.</summary>
    public static T GetElementFromCaretPosition<T>(ISolution solution, JetBrains.TextControl.ITextControl textControl) where T : class, ITreeNode =>
      GetElements<T>(solution, new DocumentOffset(textControl.Document, JetBrains.TextControl.TextControlCaretEx.Offset(textControl.Caret))).FirstOrDefault();

    public static IEnumerable<T> GetElements<T>(ISolution solution, DocumentOffset offset) where T : class, ITreeNode
    {
      var sourceFile = offset.Document.GetPsiSourceFile(solution);
      if (sourceFile == null) yield break;
      var range = new DocumentRange(offset, offset);
      foreach (var file in sourceFile.GetPsiServices().Files.GetPsiFiles(sourceFile))
        for (var node = file.FindNodeAt(range); node != null; node = node.Parent)
          if (node is T element)
            yield return element;
    }
  }
}
