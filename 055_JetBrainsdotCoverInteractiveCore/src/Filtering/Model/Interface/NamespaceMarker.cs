// The namespace of the filtering model's interfaces, which the IDE plug-in imports without using
// a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.dotCover.Interactive.Core.Filtering.Model.Interface
{
  internal static class NamespaceMarker
  {
  }
}
