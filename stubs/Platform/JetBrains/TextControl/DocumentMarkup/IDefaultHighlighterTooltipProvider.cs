// Stand-in for the vendor platform's IDefaultHighlighterTooltipProvider: the provider that shows the
// highlighting's own tooltips.
namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IDefaultHighlighterTooltipProvider : IHighlighterTooltipProvider
  {
  }
}
