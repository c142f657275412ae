// Stand-in for the vendor platform's IStructureDeclaration: a VB structure's declaration (a node of the code model: no file is parsed here, so no such node is made).
namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IStructureDeclaration : IClassLikeDeclaration
  {
  }
}
