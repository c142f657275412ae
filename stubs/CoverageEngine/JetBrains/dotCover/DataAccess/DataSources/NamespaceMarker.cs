// Stand-in for the coverage core's JetBrains.dotCover.DataAccess.DataSources namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.dotCover.DataAccess.DataSources
{
  internal static class NamespaceMarker
  {
  }
}
