// The JetBrains.Rider.Model.AssemblyExplorer namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.AssemblyExplorer
{
  internal static class NamespaceMarker
  {
  }
}
