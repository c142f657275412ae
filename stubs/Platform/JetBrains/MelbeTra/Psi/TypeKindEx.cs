// Stand-in for the vendor platform's checks of a type's kind, by the full name of its type element.
namespace JetBrains.MelbeTra.Psi
{
  public static class TypeKindEx
  {
    public static bool IsString(this IType type) => type?.GetTypeElement()?.GetClrName().FullName == "System.String";

    public static bool IsDecimal(this IType type) => type?.GetTypeElement()?.GetClrName().FullName == "System.Decimal";
  }
}
