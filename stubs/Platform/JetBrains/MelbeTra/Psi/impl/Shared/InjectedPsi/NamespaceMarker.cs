// Stand-in for the vendor platform's JetBrains.MelbeTra.Psi.impl.Shared.InjectedPsi namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Psi.impl.Shared.InjectedPsi
{
  internal static class NamespaceMarker
  {
  }
}
