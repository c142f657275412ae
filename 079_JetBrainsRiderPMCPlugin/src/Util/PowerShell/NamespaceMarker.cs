// The namespace of the plug-in's PowerShell helpers, which files import without using a type of it: this internal type only
// makes the namespace exist.
namespace JetBrains.Rider.PMC.Plugin.Util.PowerShell
{
  internal static class NamespaceMarker
  {
  }
}
