// Stand-in for the vendor platform's CSharpReparseContextEx: finds where a piece of C# text can be
// parsed as if it stood at an offset of a file. The stand-in code model parses nothing, so no file
// has such a place.
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion
{
  public static class CSharpReparseContextEx
  {
    public static CSharpReparseContext FindContext(ICSharpFile file, TreeTextRange range) => null;
  }
}
