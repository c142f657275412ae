// Stand-in for the vendor platform's IVirtualIndentingHighlighting: an indent that the editor draws before a range without changing the text.

namespace JetBrains.TextControl.DocumentMarkup.VirtualIndents
{
  public interface IVirtualIndentingHighlighting
  {
    int ParentStartOffset { get; }
    int RelativeSpaces { get; }
    int StartOffset { get; }
  }
}
