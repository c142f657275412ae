// Stand-in for the vendor platform's IReferenceExpression (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IReferenceExpression : ICSharpExpression
  {
    IReference Reference { get; }
    ICSharpIdentifier NameIdentifier { get; }
  }
}
