// Stand-in for the vendor platform's helpers of typed elements and types.
namespace JetBrains.MelbeTra.Psi
{
  public static class TypeOwnerEx
  {
    /// <summary>The type of an element that has one, else null.</summary>
    public static IType Type(this IDeclaredElement element) => (element as ITypeOwner)?.Type;

    public static ITypeElement GetTypeElement(this IType type) => type?.GetTypeElement();
  }
}
