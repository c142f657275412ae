// Stand-in for the vendor platform's JetBrains.Application.Settings.EntryPoints namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.Settings.EntryPoints
{
  internal static class NamespaceMarker
  {
  }
}
