// Stand-in for the vendor platform's JetBrains.Application.Settings.DataContext namespace, which the SDK
// install's operation imports without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.Settings.DataContext
{
  internal static class NamespaceMarker
  {
  }
}
