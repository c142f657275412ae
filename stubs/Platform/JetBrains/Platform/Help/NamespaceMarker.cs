// Stand-in for the vendor platform's namespace of its help pages, which the backend imports; none of
// its types is used yet.
namespace JetBrains.Platform.Help
{
  internal static class NamespaceMarker
  {
  }
}
