// Stand-in for the vendor platform's HighlighterTooltipKind: where a highlighter's tooltip is shown.
namespace JetBrains.TextControl.DocumentMarkup.Adornments
{
  public enum HighlighterTooltipKind
  {
    TEXT_TOOLTIP,
    ERROR_STRIPE,
    ACTIONS_TOOLTIP
  }
}
