// Stand-in for the vendor platform's JetBrains.MelbeTra.Psi.Resx.Utils namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Psi.Resx.Utils
{
  internal static class NamespaceMarker
  {
  }
}
