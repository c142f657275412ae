// Stand-in for the vendor platform's JetBrains.MelbeTra.Features.ReSpeller.Analyzers.HighlightingGenerators namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.

namespace JetBrains.MelbeTra.Features.ReSpeller.Analyzers.HighlightingGenerators
{
  internal static class NamespaceMarker
  {
  }
}
