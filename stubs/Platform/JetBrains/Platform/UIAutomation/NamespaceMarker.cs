// Stand-in for the vendor platform's JetBrains.Platform.UIAutomation namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.UIAutomation
{
  internal static class NamespaceMarker
  {
  }
}
