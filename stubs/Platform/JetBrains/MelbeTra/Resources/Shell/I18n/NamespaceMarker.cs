// Stand-in for the vendor platform's JetBrains.MelbeTra.Resources.Shell.I18n namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Resources.Shell.I18n
{
  internal static class NamespaceMarker
  {
  }
}
