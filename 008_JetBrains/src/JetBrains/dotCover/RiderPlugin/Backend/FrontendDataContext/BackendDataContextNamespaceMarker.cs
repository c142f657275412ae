// The namespace of the backend's data-context helpers for the IDE's actions, which the plug-in's
// data rule provider imports without using a type of it so far: this internal type only makes the
// namespace exist.
namespace JetBrains.Rider.Backend.Rd.DataContext
{
  internal static class NamespaceMarker
  {
  }
}
