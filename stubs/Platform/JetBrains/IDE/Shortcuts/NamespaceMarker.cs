// Stand-in for the vendor platform's JetBrains.IDE.Shortcuts namespace, which part 064's
// RiderSessionLifetimeHost.cs imports without using a type of it: this internal type only makes the
// namespace exist.
namespace JetBrains.IDE.Shortcuts
{
  internal static class NamespaceMarker
  {
  }
}
