// Stand-in for the vendor platform's Visual Basic IAccessorDeclaration: a property's or event's accessor (a node of the code model: no file is parsed here, so no such node is made).
namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IAccessorDeclaration : IVBFunctionDeclaration
  {
  }
}
