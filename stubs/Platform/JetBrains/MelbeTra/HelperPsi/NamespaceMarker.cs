// Stand-in for the vendor platform's JetBrains.MelbeTra.HelperPsi namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.HelperPsi
{
  internal static class NamespaceMarker
  {
  }
}
