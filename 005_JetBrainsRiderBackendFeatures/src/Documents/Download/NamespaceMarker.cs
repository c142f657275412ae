// The namespace of the backend's downloaded documents, which the breadcrumbs host imports without using
// a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.Documents.Download
{
  internal static class NamespaceMarker
  {
  }
}
