// Stand-in for the vendor platform's FontStyle: the font style of a highlighter's text.
using System;

namespace JetBrains.TextControl.DocumentMarkup
{
  [Flags]
  public enum FontStyle
  {
    Regular = 0,
    Bold = 1,
    Italic = 2,
    Underline = 4,
    Strikeout = 8
  }
}
