// The namespace of the Apple platforms' post-build step, which the Apple properties' tabs import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.Xamarin.PostBuild
{
  internal static class NamespaceMarker
  {
  }
}
