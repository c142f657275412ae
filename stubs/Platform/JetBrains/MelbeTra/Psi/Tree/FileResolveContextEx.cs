// Stand-in for the vendor platform's resolve context of a syntax tree: the module of its file (no references are resolved here).
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public static class FileResolveContextEx
  {
    public static IModuleReferenceResolveContext GetResolveContext(this ITreeNode node) => null;
  }
}
