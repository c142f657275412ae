// The namespace of the shared worker model's generated classes, which the worker's backend model
// imports without using a type of it: this internal type only makes the namespace exist.
namespace Rider.Sqlproj.Shared.Generated
{
  internal static class NamespaceMarker
  {
  }
}
