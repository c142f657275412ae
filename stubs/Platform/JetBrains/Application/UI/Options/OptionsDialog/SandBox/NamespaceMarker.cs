// Stand-in for the vendor platform's JetBrains.Application.UI.Options.OptionsDialog.SandBox namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.Options.OptionsDialog.SandBox
{
  internal static class NamespaceMarker
  {
  }
}
