// Stand-in for the vendor platform's C# IFieldDeclaration: a field declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IFieldDeclaration : IDeclaration
  {
    IVariableInitializer Initializer { get; }
  }
}
