// Stand-in for the vendor platform's JetBrains.Application.platform.temp namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.platform.temp
{
  internal static class NamespaceMarker
  {
  }
}
