// The namespace of the backend's miscellaneous components, which the breadcrumbs host imports without
// using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Features.MiscComponents
{
  internal static class NamespaceMarker
  {
  }
}
