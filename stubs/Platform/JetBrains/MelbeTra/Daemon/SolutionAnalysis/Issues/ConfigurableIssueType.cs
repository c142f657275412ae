// Stand-in for the vendor platform's ConfigurableIssueType: the issues of an inspection whose severity the user configures.
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues
{
  public class ConfigurableIssueType : IssueType
  {
    public ConfigurableIssueType(string id, HighlightingSettingsManager manager) : base(id)
    {
      Item = manager.TryGetSeverityItem(id);
    }

    /// <summary>The inspection, null where the manager knows none of the id.</summary>
    public ConfigurableSeverityItem Item { get; }

    public override string ConfigurableSeverityId => Id;

    public override string Presentation => Item?.FullTitle;
  }
}
