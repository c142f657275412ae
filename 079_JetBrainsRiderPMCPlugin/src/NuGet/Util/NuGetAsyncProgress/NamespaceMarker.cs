// The namespace of the progress of asynchronous NuGet work, which files import without using a type of it: this internal type only
// makes the namespace exist.
namespace JetBrains.Rider.PMC.Plugin.NuGet.Util.NuGetAsyncProgress
{
  internal static class NamespaceMarker
  {
  }
}
