// Stand-in for the vendor platform's signature range of a declaration: its text up to its body.
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.InplaceRefactorings
{
  public static class DeclarationSignatureEx
  {
    /// <summary>The range in the file's tree from the declaration's start to its body (or its end), or an invalid range.</summary>
    public static TreeTextRange GetSignatureRange(this IDeclaration declaration)
    {
      var file = declaration?.GetContainingFile();
      var range = declaration?.GetDocumentRange() ?? default;
      if (file == null || !range.IsValid()) return TreeTextRange.InvalidRange;
      var end = range.EndOffset.Offset;
      for (var child = declaration.FirstChild; child != null; child = child.NextSibling)
        if (child is IBlock or IClassBody or IEnumBody or IArrowExpressionClause)
        {
          end = child.GetDocumentRange().StartOffset.Offset;
          break;
        }
      var fileStart = file.GetDocumentRange().StartOffset.Offset;
      return new TreeTextRange(new TreeOffset(range.StartOffset.Offset - fileStart), new TreeOffset(end - fileStart));
    }
  }
}
