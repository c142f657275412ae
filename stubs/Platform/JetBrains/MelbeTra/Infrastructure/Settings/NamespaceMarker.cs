// Stand-in for the vendor platform's JetBrains.MelbeTra.Infrastructure.Settings namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Infrastructure.Settings
{
  internal static class NamespaceMarker
  {
  }
}
