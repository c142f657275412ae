// The vendor platform's namespace of the backend's tree helpers, which files import without using a
// type of it: this internal type only makes the namespace exist.
namespace JetBrains.RdBackend.Common.Features.Util.Tree
{
  internal static class NamespaceMarker
  {
  }
}
