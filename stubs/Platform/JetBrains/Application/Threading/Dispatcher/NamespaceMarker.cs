// The vendor platform's namespace of the shell's dispatcher, which files import without using a type of it: this
// internal type only makes the namespace exist.
namespace JetBrains.Application.Threading.Dispatcher
{
  internal static class NamespaceMarker
  {
  }
}
