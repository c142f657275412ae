// The protocol's diagnostics model namespace, which files import without using a type of it so
// far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.Diagnostics
{
  internal static class NamespaceMarker
  {
  }
}
