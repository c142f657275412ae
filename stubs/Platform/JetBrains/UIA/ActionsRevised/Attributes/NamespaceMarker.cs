// Stand-in for the vendor platform's JetBrains.UIA.ActionsRevised.Attributes namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.UIA.ActionsRevised.Attributes
{
  internal static class NamespaceMarker
  {
  }
}
