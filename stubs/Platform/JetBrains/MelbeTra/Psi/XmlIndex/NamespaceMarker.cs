// Stand-in for the vendor platform's JetBrains.MelbeTra.Psi.XmlIndex namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Psi.XmlIndex
{
  internal static class NamespaceMarker
  {
  }
}
