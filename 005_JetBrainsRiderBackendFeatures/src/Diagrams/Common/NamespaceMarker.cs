// The namespace of the diagrams' common code, which the project diagram's protocol extensions import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.Diagrams.Common
{
  internal static class NamespaceMarker
  {
  }
}
