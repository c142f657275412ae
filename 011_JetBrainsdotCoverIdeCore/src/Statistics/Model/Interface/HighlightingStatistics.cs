/*
 * Coverage highlighting modes, and a sink that is told each time highlighting in one of these
 * modes is added.
 */
using JetBrains.Annotations;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public enum HighlightingMode
  {
    Markers,

    LineBackground,

    MarkersAndLineBackground
  }

  public interface IHighlightingStatistics
  {
    void HighlightingAdded(HighlightingMode mode);
  }
}
