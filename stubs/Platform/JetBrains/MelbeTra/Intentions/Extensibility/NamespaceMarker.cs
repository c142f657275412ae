// Stand-in for the vendor platform's namespace of the intentions' extension points, which the
// scaffolding's commands import; none of its types is used yet.
namespace JetBrains.MelbeTra.Intentions.Extensibility
{
  internal static class NamespaceMarker
  {
  }
}
