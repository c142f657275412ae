// The JetBrains.Rider.Model.DebuggerWorker namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.DebuggerWorker
{
  internal static class NamespaceMarker
  {
  }
}
