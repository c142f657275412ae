// Stand-in for the vendor platform's HighlightingGroupIds: the groups of the highlightings, one
// type each.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public static class HighlightingGroupIds
  {
    /// <summary>The group of the code insights' highlightings.</summary>
    public sealed class CodeInsights
    {
    }
  }
}
