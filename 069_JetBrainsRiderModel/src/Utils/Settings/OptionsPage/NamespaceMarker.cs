// The JetBrains.Rider.Model.Settings.OptionsPage namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.Settings.OptionsPage
{
  internal static class NamespaceMarker
  {
  }
}
