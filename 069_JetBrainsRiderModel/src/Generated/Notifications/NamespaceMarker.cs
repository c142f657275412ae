// The protocol's notifications model namespace, which files import without using a type of it so
// far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.Notifications
{
  internal static class NamespaceMarker
  {
  }
}
