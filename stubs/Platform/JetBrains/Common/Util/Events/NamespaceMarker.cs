// Stand-in for the vendor platform's JetBrains.Common.Util.Events namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Common.Util.Events
{
  internal static class NamespaceMarker
  {
  }
}
