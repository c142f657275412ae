// Stand-in for the vendor platform's namespace of the C# code insights, which files import without
// using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Psi.CSharp.CodeInsights
{
  internal static class NamespaceMarker
  {
  }
}
