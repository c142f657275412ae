// Stand-in for the vendor platform's helper of types: whether a type is System.Void.
namespace JetBrains.MelbeTra.Psi
{
  public static class TypeVoidEx
  {
    public static bool IsVoid(this IType type) => type?.GetTypeElement()?.GetClrName().FullName == "System.Void";
  }
}
