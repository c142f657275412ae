// Stand-in for the vendor platform's JetBrains.Application.Settings.Store.Implementation namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.Settings.Store.Implementation
{
  internal static class NamespaceMarker
  {
  }
}
