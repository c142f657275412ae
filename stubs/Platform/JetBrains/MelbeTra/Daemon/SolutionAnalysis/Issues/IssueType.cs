// Stand-in for the vendor platform's IssueType: a kind of issue that the solution's analysis finds.

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues
{
  public abstract class IssueType
  {
    protected IssueType(string id) { Id = id; }

    public string Id { get; }

    /// <summary>The id of the inspection whose severity the user configures for these issues, null where there is none.</summary>
    public virtual string ConfigurableSeverityId => null;

    public virtual string Presentation => Id;
  }
}
