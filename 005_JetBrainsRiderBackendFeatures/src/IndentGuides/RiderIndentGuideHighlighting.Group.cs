using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.Rider.Backend.Features.IndentGuides
{
  public sealed partial class RiderIndentGuideHighlighting
  {
    /// <summary>
    /// The group of the indent guides' highlightings, which the static severity names.
    /// </summary>
    public static class IndentGuideHighlightings
    {
    }
  }
}
