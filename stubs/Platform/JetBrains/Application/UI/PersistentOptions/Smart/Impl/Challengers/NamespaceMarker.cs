// Stand-in for the vendor platform's JetBrains.Application.UI.PersistentOptions.Smart.Impl.Challengers namespace, which
// files import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.PersistentOptions.Smart.Impl.Challengers
{
  internal static class NamespaceMarker
  {
  }
}
