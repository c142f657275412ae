/*
 * Highlighting styles reported by DocumentHighlighted, named separately from HighlightingMode's
 * members.
 */
namespace JetBrains.dotCover.Model.Interface.Statistics
{
    public enum StatsHighlightingMode
    {
        Markers,
        LineBackground,
        MarkersAndLineBackground
    }
}
