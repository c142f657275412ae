// Stand-in for the vendor platform's JetBrains.MelbeTra.Features.Web.UIAutomation namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Features.Web.UIAutomation
{
  internal static class NamespaceMarker
  {
  }
}
