// Stand-in for the vendor platform's JetBrains.Application.Env namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.Env
{
  internal static class NamespaceMarker
  {
  }
}
