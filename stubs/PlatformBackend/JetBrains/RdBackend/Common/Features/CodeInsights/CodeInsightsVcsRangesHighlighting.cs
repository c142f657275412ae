// Stand-in for the vendor platform's CodeInsightsVcsRangesHighlighting: the range of a declaration
// that the IDE's version-control insights cover.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.RdBackend.Common.Features.CodeInsights
{
  public class CodeInsightsVcsRangesHighlighting : IHighlighting
  {
    public CodeInsightsVcsRangesHighlighting(DocumentRange range) { Range = range; }

    public DocumentRange Range { get; }
    public string ToolTip => null;
    public string ErrorStripeToolTip => null;
    public bool IsValid() => Range.IsValid();
    public DocumentRange CalculateRange() => Range;
  }
}
