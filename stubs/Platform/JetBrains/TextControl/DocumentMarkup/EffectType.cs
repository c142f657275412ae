// Stand-in for the vendor platform's EffectType: how a highlighter shows its range.
namespace JetBrains.TextControl.DocumentMarkup
{
  public enum EffectType
  {
    NONE,
    TEXT,
    FRAME,
    BORDER,
    GUTTERMARK,
    GUTTER_MARK,
    LINE_UNDERSCORE,
    BOLD_LINE_UNDERSCORE,
    BOLD_DOTTED_LINE,
    WAVE_UNDERSCORE,
    STRIKEOUT,
    SEARCH_MATCH,
    FOLDED
  }
}
