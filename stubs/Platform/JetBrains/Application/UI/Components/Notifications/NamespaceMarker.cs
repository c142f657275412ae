// Stand-in for the vendor platform's JetBrains.Application.UI.Components.Notifications namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.Components.Notifications
{
  internal static class NamespaceMarker
  {
  }
}
