// Stand-in for the vendor platform's JetBrains.MelbeTra.Psi.ExpectedTypes.Impl namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.

namespace JetBrains.MelbeTra.Psi.ExpectedTypes.Impl
{
  internal static class NamespaceMarker
  {
  }
}
