/*
 * Immutable description of one peek target: the document's location and how to present it, a name,
 * the start and end offsets of the shown text, the offset to navigate to, and an icon. Every value
 * is set once in the constructor and exposed through get-only properties.
 */
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.QuickDefinition
{
  public class DocumentPeekResult
  {
    public DocumentPeekResult(
      string location,
      string presentableLocation,
      string name,
      int startOffset,
      int endOffset,
      int navigationOffset,
      IconId iconId)
    {
      this.Location = location;
      this.PresentableLocation = presentableLocation;
      this.Name = name;
      this.StartOffset = startOffset;
      this.EndOffset = endOffset;
      this.NavigationOffset = navigationOffset;
      this.IconId = iconId;
    }

    public string Location { get; }

    public string PresentableLocation { get; }

    public string Name { get; }

    public int StartOffset { get; }

    public int EndOffset { get; }

    public int NavigationOffset { get; }

    public IconId IconId { get; }
  }
}
