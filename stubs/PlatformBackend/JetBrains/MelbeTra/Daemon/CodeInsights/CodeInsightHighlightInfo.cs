// Stand-in for the vendor platform's CodeInsightHighlightInfo: a code insight that the IDE shows
// (clicked, or asked about).
namespace JetBrains.MelbeTra.Daemon.CodeInsights
{
  public class CodeInsightHighlightInfo
  {
    public CodeInsightHighlightInfo(CodeInsightsHighlighting codeInsightsHighlighting) { CodeInsightsHighlighting = codeInsightsHighlighting; }
    public CodeInsightsHighlighting CodeInsightsHighlighting { get; }
  }
}
