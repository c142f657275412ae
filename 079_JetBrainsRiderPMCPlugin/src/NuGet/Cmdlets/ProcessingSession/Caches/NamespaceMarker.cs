// The namespace of the caches of cmdlet sessions, which processors import without using a type of
// it: this internal type only makes the namespace exist.
namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession.Caches
{
  internal static class NamespaceMarker
  {
  }
}
