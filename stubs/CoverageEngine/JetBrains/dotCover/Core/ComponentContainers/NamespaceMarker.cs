// Stand-in for the coverage core's JetBrains.dotCover.Core.ComponentContainers namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.dotCover.Core.ComponentContainers
{
  internal static class NamespaceMarker
  {
  }
}
