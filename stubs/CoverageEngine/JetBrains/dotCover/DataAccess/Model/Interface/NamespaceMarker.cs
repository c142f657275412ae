// Stand-in for the coverage core's JetBrains.dotCover.DataAccess.Model.Interface namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.dotCover.DataAccess.Model.Interface
{
  internal static class NamespaceMarker
  {
  }
}
