// Stand-in for the vendor platform's JetBrains.Platform.RdFramework.Tasks.Impl namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.RdFramework.Tasks.Impl
{
  internal static class NamespaceMarker
  {
  }
}
