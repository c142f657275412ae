// Stand-in for the vendor platform's JetBrains.Rd.Serialization namespace, which generated model
// files import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Rd.Serialization
{
  internal static class NamespaceMarker
  {
  }
}
