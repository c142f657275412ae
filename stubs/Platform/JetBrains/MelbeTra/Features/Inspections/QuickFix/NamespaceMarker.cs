// Stand-in for the vendor platform's JetBrains.MelbeTra.Features.Inspections.QuickFix namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Features.Inspections.QuickFix
{
  internal static class NamespaceMarker
  {
  }
}
