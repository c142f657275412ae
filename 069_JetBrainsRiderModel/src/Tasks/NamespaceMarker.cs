// The model's JetBrains.Rider.Model.Tasks namespace, which files import without using a type of it
// so far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.Tasks
{
  internal static class NamespaceMarker
  {
  }
}
