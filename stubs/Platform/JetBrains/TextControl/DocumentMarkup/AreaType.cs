// Stand-in for the vendor platform's AreaType: what of the document a highlighter covers.

namespace JetBrains.TextControl.DocumentMarkup
{
  public enum AreaType
  {
    EXACT_RANGE,
    LINES_IN_RANGE
  }
}
