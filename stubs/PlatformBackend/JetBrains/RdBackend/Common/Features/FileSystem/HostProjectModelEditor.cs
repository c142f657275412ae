// Stand-in for the vendor platform's editor of the solution's project model in the IDE's backend:
// the transactions' changes are made to the solution's projects, and an item can be excluded from
// its project at once.
using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.FileSystem
{
  [SolutionComponent]
  public class HostProjectModelEditor : IProjectModelEditor
  {
    public HostProjectModelEditor(ISolution solution) { Solution = solution; }

    public ISolution Solution { get; }

    public void Exclude(IProjectItem item, bool removeFromDisk)
    {
      using var changes = new JetBrains.ProjectModel.Transaction.ProjectModelTransactionCookie(Solution, DefaultAction.Commit, "Exclude " + item.Name);
      changes.Remove(item, removeFromDisk);
    }
  }
}
