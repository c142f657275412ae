// Stand-in for the vendor platform's JetBrains.MelbeTra.Daemon.CSharp.Stages.Highlightings namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Daemon.CSharp.Stages.Highlightings
{
  internal static class NamespaceMarker
  {
  }
}
