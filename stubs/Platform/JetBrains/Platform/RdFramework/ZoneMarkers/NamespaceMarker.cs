// Stand-in for the vendor platform's JetBrains.Platform.RdFramework.ZoneMarkers namespace, which
// files import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.RdFramework.ZoneMarkers
{
  internal static class NamespaceMarker
  {
  }
}
