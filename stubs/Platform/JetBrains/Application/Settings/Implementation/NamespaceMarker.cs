// Stand-in for the vendor platform's JetBrains.Application.Settings.Implementation namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.Settings.Implementation
{
  internal static class NamespaceMarker
  {
  }
}
