// Stand-in for the vendor platform's JetBrains.Application.UI.ActionSystem.Action namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.ActionSystem.Action
{
  internal static class NamespaceMarker
  {
  }
}
