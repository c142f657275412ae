// Stand-in for the vendor platform's JetBrains.Diagnostics.Telemetry.Scripts namespace, which files import without using a type of
// it: this internal type only makes the namespace exist.

namespace JetBrains.Diagnostics.Telemetry.Scripts
{
  internal static class NamespaceMarker
  {
  }
}
