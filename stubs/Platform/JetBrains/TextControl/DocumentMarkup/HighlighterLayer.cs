// Stand-in for the vendor platform's HighlighterLayer: the layers on which highlighters are drawn,
// a higher one over a lower one.
namespace JetBrains.TextControl.DocumentMarkup
{
  public static class HighlighterLayer
  {
    public const int SYNTAX = 1000;
    public const int ADDITIONAL_SYNTAX = 2000;
    public const int DEADCODE = 3000;
    public const int WARNING = 4000;
    public const int ERROR = 5000;
    public const int CARET_ROW = 6000;
    public const int DIFF_PLUS_ONE = 7000;
    public const int SELECTION = 8000;
    public const int ADDITIONAL_CODE = 2500;
    public const int ADDITIONAL_DOCUMENT_MARKUP = 9000;
    public const int CUSTOM = 10000;
  }
}
