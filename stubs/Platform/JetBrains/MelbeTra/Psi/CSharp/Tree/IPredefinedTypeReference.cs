// Stand-in for the vendor platform's IPredefinedTypeReference: a reference of a C# keyword type (int, string).
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IPredefinedTypeReference : IReference
  {
  }
}
