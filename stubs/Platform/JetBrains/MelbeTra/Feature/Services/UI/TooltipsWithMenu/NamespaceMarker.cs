// Stand-in for the vendor platform's JetBrains.MelbeTra.Feature.Services.UI.TooltipsWithMenu namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Feature.Services.UI.TooltipsWithMenu
{
  internal static class NamespaceMarker
  {
  }
}
