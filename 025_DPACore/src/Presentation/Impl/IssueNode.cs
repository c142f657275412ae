using DPA.Core.Model;

namespace DPA.Core.Presentation.Impl
{
  /// <summary>An issue as a row of the IDE's issue grid: the issue, and the amount of its last occurrence.</summary>
  public class IssueNode
  {
    public IssueNode(Issue issue) => Issue = issue;

    public Issue Issue { get; }

    public long LastTotalAmount => Issue.LastOccurrence?.TotalAmount ?? 0;
  }
}
