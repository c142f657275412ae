// The namespace of the backend's startup logic, which the markup preview's host imports without
// using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Backend.Integration.Features.StartupLogic
{
  internal static class NamespaceMarker
  {
  }
}
