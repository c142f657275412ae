// Stand-in for the vendor platform's sandboxes of syntax trees: a tree parsed from loose text is put in a module for its references (the stand-in's trees resolve nothing, so nothing is kept).
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree
{
  public static class SandBoxEx
  {
    public static void CreateSandBoxFor(this IFile file, IPsiModule module, PsiLanguageType language)
    {
    }

    public static void CreateSandBoxFor(this IFile file, IPsiModule module) => file.CreateSandBoxFor(module, file.Language);

    /// <summary>A sandbox whose code sees the context of another tree.</summary>
    public static void CreateSandBoxWithContextFor(this IFile file, IPsiModule module, ITreeNode context, SandBoxContextType contextType, PsiLanguageType language)
    {
    }
  }
}
