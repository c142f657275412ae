// The namespace of the Windows apps' build properties, which the app layout's reader imports without
// using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.SolutionBuilder.PropertiesProviders.Uwp
{
  internal static class NamespaceMarker
  {
  }
}
