// Stand-in for the vendor platform's priorities of the groups of highlighters in the IDE's color settings.

namespace JetBrains.TextControl.DocumentMarkup
{
  public enum HighlighterGroupPriority
  {
    COMMON_SETTINGS,
    LANGUAGE_SETTINGS,
    DEFAULT_COLORS
  }
}
