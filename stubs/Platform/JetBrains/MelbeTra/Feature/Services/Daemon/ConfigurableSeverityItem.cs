// Stand-in for the vendor platform's ConfigurableSeverityItem: an inspection whose severity the user configures: its id,
// titles, group, default severity and how the solution's analysis runs it.

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public class ConfigurableSeverityItem
  {
    public ConfigurableSeverityItem(string id, string groupId, string title, Severity defaultSeverity, SolutionAnalysisMode solutionAnalysisMode = SolutionAnalysisMode.LocalInspection, bool isInternal = false, string description = null)
    {
      Id = id;
      GroupId = groupId;
      Title = title;
      DefaultSeverity = defaultSeverity;
      SolutionAnalysisMode = solutionAnalysisMode;
      Internal = isInternal;
      Description = description;
    }

    public string Id { get; }
    public string GroupId { get; }
    public string Title { get; }
    public string FullTitle => Title;
    public Severity DefaultSeverity { get; }
    public SolutionAnalysisMode SolutionAnalysisMode { get; }
    public bool Internal { get; }
    public string Description { get; }
  }
}
