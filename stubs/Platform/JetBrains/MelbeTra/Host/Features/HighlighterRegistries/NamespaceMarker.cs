// Stand-in for the vendor platform's JetBrains.MelbeTra.Host.Features.HighlighterRegistries namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Host.Features.HighlighterRegistries
{
  internal static class NamespaceMarker
  {
  }
}
