// Stand-in for the vendor platform's JetBrains.MelbeTra.Psi.CSharp.Caches.SymbolCache namespace, which files import without
// using a type of it so far: this internal type only makes the namespace exist.

namespace JetBrains.MelbeTra.Psi.CSharp.Caches.SymbolCache
{
  internal static class NamespaceMarker
  {
  }
}
