// Stand-in for the vendor platform's IRazorFile: the syntax tree of a Razor page (the code model's
// stand-in parses none).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Razor.Tree
{
  public interface IRazorFile : IFile
  {
  }
}
