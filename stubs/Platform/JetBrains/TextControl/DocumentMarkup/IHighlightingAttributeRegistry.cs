// Stand-in for the vendor platform's IHighlightingAttributeRegistry: the highlighters' attributes
// by id.
namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IHighlightingAttributeRegistry
  {
  }
}
