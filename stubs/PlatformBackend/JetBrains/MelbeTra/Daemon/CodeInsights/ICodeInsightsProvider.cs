// Stand-in for the vendor platform's ICodeInsightsProvider: a provider of code insights (the lenses
// that the IDE shows on declarations): its id, name and place, and what a click on one does.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Daemon.CodeInsights
{
  public interface ICodeInsightsProvider
  {
    string ProviderId { get; }
    string DisplayName { get; }
    CodeVisionAnchorKind DefaultAnchor { get; }
    ICollection<CodeVisionRelativeOrdering> RelativeOrderings { get; }
    bool IsAvailableIn(ISolution solution);
    void OnClick(CodeInsightHighlightInfo highlightInfo, ISolution solution);
    void OnExtraActionClick(CodeInsightHighlightInfo highlightInfo, string actionId, ISolution solution);
  }
}
