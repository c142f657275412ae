namespace JetBrains.Rider.Backend.Features.Solutions.Controllers
{
  // The namespace of the backend's features that the Xcode sync's jobs import; it holds no type so far.
  internal static class NamespaceMarker { }
}
