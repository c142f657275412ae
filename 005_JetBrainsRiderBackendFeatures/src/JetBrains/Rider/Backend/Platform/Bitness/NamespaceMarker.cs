// The namespace of the backend's bitness helpers, which the self-profiling host imports without using
// a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Platform.Bitness
{
  internal static class NamespaceMarker
  {
  }
}
