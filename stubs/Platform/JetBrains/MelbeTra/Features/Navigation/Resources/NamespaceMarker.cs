// Stand-in for the vendor platform's JetBrains.MelbeTra.Features.Navigation.Resources namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Features.Navigation.Resources
{
  internal static class NamespaceMarker
  {
  }
}
