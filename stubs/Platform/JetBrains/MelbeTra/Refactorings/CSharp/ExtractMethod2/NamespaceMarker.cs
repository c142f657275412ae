// Stand-in for the vendor platform's JetBrains.MelbeTra.Refactorings.CSharp.ExtractMethod2 namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Refactorings.CSharp.ExtractMethod2
{
  internal static class NamespaceMarker
  {
  }
}
