// Stand-in for the vendor platform's JetBrains.Application.UI.Commands namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.Commands
{
  internal static class NamespaceMarker
  {
  }
}
