// Stand-in for the vendor platform's CodeStructureProvider: builds a file's structure from the
// declarations of its syntax tree, each under the declaration that contains it.
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public static class CodeStructureProvider
  {
    public static CodeStructureRootElement GetCodeStructureRoot(IPsiSourceFile sourceFile, CodeStructureOptions options)
    {
      var file = sourceFile.GetPrimaryPsiFile();
      if (file == null) return null;
      var root = new CodeStructureRootElement(file);
      AddChildren(root, file);
      return root;
    }

    private static void AddChildren(CodeStructureElement parent, ITreeNode node)
    {
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
        AddChildren(child is IDeclaration declaration ? new CodeStructureDeclarationElement(parent, declaration) : parent, child);
    }
  }
}
