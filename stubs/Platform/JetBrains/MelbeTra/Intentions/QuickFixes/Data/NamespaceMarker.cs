// Stand-in for the vendor platform's JetBrains.MelbeTra.Intentions.QuickFixes.Data namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Intentions.QuickFixes.Data
{
  internal static class NamespaceMarker
  {
  }
}
