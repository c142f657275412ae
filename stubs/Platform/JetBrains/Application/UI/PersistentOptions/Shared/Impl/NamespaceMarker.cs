// Stand-in for the vendor platform's JetBrains.Application.UI.PersistentOptions.Shared.Impl namespace, which
// files import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.PersistentOptions.Shared.Impl
{
  internal static class NamespaceMarker
  {
  }
}
