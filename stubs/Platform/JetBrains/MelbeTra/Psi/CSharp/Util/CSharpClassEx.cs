// Stand-in for the vendor platform's C# helpers of the code model's classes.
namespace JetBrains.MelbeTra.Psi.CSharp.Util
{
  public static class CSharpClassEx
  {
    /// <summary>Whether the class is declared static.</summary>
    public static bool IsStaticClass(this IClass @class) => @class.IsStatic;
  }
}
