// The vendor platform's namespace of the extensions' settings, which files import without using a
// type of it: this internal type only makes the namespace exist.
namespace JetBrains.Application.Extensions.Settings
{
  internal static class NamespaceMarker
  {
  }
}
