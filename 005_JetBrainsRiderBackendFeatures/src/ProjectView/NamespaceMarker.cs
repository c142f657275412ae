// The namespace of the backend's project view features, which the AI file summarizer imports without
// using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.ProjectView
{
  internal static class NamespaceMarker
  {
  }
}
