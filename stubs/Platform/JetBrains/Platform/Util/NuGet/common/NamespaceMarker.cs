// Stand-in for the vendor platform's JetBrains.Platform.Util.NuGet.common namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.Util.NuGet.common
{
  internal static class NamespaceMarker
  {
  }
}
