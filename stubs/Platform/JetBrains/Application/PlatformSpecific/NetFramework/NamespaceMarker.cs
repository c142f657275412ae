// Stand-in for the vendor platform's JetBrains.Application.PlatformSpecific.NetFramework namespace,
// which files import without using a type of it so far: this internal type only makes the namespace
// exist.

namespace JetBrains.Application.PlatformSpecific.NetFramework
{
  internal static class NamespaceMarker
  {
  }
}
