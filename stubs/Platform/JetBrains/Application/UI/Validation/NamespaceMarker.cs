// Stand-in for the vendor platform's JetBrains.Application.UI.Validation namespace, which the generate
// dialog's executor imports without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.Validation
{
  internal static class NamespaceMarker
  {
  }
}
