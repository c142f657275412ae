// Stand-in for the vendor platform's JetBrains.UI.ToolWindowManagement.Theming namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.UI.ToolWindowManagement.Theming
{
  internal static class NamespaceMarker
  {
  }
}
