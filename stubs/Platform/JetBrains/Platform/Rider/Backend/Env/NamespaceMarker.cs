// Stand-in for the vendor platform's JetBrains.Platform.Rider.Backend.Env namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.Rider.Backend.Env
{
  internal static class NamespaceMarker
  {
  }
}
