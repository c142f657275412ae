// Stand-in for the vendor platform's JetBrains.Diagnostics.StringInterpolation namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Diagnostics.StringInterpolation
{
  internal static class NamespaceMarker
  {
  }
}
