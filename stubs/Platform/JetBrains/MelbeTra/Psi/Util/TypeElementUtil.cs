// Stand-in for the vendor platform's TypeElementUtil: helpers of types.
namespace JetBrains.MelbeTra.Psi.Util
{
  public static class TypeElementUtil
  {
    public static bool IsObjectClass(this ITypeElement typeElement) => typeElement?.GetClrName().FullName == "System.Object";
  }
}
