// Stand-in for the vendor platform's JetBrains.Platform.MsBuildHost.NuGet.Models namespace, which
// files import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.MsBuildHost.NuGet.Models
{
  internal static class NamespaceMarker
  {
  }
}
