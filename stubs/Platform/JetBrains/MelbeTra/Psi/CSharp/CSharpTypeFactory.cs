// Stand-in for the vendor platform's CSharpTypeFactory: the type that a C# type usage names; the
// stand-in code model resolves nothing, so it is a type of no declared element.
using JetBrains.MelbeTra.Psi.CSharp.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp
{
  public static class CSharpTypeFactory
  {
    public static IType CreateType(INullableTypeUsage typeUsage) => new UnresolvedType();

    private sealed class UnresolvedType : IType
    {
      public ITypeElement GetTypeElement() => null;
    }
  }
}
