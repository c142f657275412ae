// Stand-in for the coverage core's JetBrains.dotCover.Shared.Config namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.dotCover.Shared.Config
{
  internal static class NamespaceMarker
  {
  }
}
