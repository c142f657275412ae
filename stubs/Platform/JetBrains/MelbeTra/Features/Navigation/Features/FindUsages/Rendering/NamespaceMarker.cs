// Stand-in for the vendor platform's JetBrains.MelbeTra.Features.Navigation.Features.FindUsages.Rendering namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Features.Navigation.Features.FindUsages.Rendering
{
  internal static class NamespaceMarker
  {
  }
}
