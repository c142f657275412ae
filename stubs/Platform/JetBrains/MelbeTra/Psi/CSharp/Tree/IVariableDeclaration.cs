// Stand-in for the vendor platform's C# IVariableDeclaration (a node of the code model: no C# file is parsed here, so no such node is made): a declaration of a field, constant, local or other variable.
namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IVariableDeclaration : ICSharpDeclaration
  {
  }
}
