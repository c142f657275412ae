// Stand-in for the vendor platform's TypeElementUtil: helpers of types.
namespace JetBrains.MelbeTra.Psi.Util
{
  public static class TypeElementUtil
  {
    public static bool IsObjectClass(this ITypeElement typeElement) => typeElement?.GetClrName().FullName == "System.Object";

    /// <summary>The classes that the type derives from, nearest first (the code model reads no base types here, so none).</summary>
    public static System.Collections.Generic.IEnumerable<ITypeElement> GetAllSuperClasses(this ITypeElement typeElement) => System.Array.Empty<ITypeElement>();
  }
}
