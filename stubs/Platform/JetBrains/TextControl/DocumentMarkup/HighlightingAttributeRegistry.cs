// Stand-in for the vendor platform's registry of the highlighters' attributes (a host).
namespace JetBrains.TextControl.DocumentMarkup
{
  [JetBrains.Application.ShellComponent]
  public class HighlightingAttributeRegistry : IHighlightingAttributeRegistry
  {
  }
}
