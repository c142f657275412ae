// Stand-in for the vendor platform's JetBrains.Platform.RdFramework.Base namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.RdFramework.Base
{
  internal static class NamespaceMarker
  {
  }
}
