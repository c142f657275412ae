// Stand-in for the vendor platform's BeLayouterExtensions, which the scaffolding dialogs' identity
// layout page control imports statically: the grid helpers it calls are those of BeCreationExtensions.
namespace JetBrains.IDE.UI.Extensions
{
  public static class BeLayouterExtensions
  {
  }
}
