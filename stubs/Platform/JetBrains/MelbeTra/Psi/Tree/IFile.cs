// Stand-in for the vendor platform's IFile: the syntax tree of a source file.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IFile
  {
  }
}
