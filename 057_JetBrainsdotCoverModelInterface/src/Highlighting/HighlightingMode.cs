/*
 * Choices for coverage highlighting: markers only, full line only, or both together.
 */
namespace JetBrains.dotCover.Model.Interface.Highlighting;

public enum HighlightingMode
{
    OnlyMarkers,
    OnlyFullLine,
    MarkersAndFullLine,
}
