// Stand-in for the vendor platform's JetFontStyles: the styles of a font, combined.
using System;

namespace JetBrains.UI.RichText
{
  [Flags]
  public enum JetFontStyles
  {
    Regular = 0,
    Bold = 1,
    Italic = 2
  }
}
