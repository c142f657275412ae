// Stand-in for the vendor platform's rules of C# nullable types: a type of no declared element is
// not known to be nullable, and no '#nullable' context is read (annotations count as disabled).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp
{
  public static class CSharpNullableEx
  {
    public static bool IsNullable(this IType type) => false;

    public static bool IsNullableAnnotationsContextEnabled(this ITreeNode node) => false;
  }
}
