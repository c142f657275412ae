// Stand-in for the vendor platform's IMultipleDeclarationMember (a node of the code model: no file is parsed here, so no such node is made): a declarator of a declaration of several, such as "int a, b;".
namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IMultipleDeclarationMember : IDeclaration
  {
    IMultipleDeclaration MultipleDeclaration { get; }
  }
}
