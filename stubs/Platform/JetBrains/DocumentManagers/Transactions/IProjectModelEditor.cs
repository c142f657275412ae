// Stand-in for the vendor platform's IProjectModelEditor: what makes the changes of a project
// model transaction to the solution's projects.
using JetBrains.ProjectModel;

namespace JetBrains.DocumentManagers.Transactions
{
  public interface IProjectModelEditor
  {
    ISolution Solution { get; }
  }
}
