// The namespace of the plug-in's helpers, which files import without using a type of it: this internal type only
// makes the namespace exist.
namespace JetBrains.Rider.PMC.Plugin.Util
{
  internal static class NamespaceMarker
  {
  }
}
