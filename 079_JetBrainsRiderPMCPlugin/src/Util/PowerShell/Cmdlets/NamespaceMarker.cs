// The namespace of the plug-in's helpers of console commands, which files import without using a type of it: this internal type only
// makes the namespace exist.
namespace JetBrains.Rider.PMC.Plugin.Util.PowerShell.Cmdlets
{
  internal static class NamespaceMarker
  {
  }
}
