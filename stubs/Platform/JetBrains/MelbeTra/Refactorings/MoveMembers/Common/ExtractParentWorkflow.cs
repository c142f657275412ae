// Stand-in for the vendor platform's refactorings that extract members of a type to a new parent type.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.MoveMembers.Common
{
  public abstract class ExtractParentWorkflow : MoveWorkflow
  {
    protected ExtractParentWorkflow(ISolution solution, string actionId) : base(solution, actionId) { }

    /// <summary>The model of the extraction, which the refactoring builds from its data context when it starts.</summary>
    public ExtractParentDataModel DataModel { get; protected set; }
  }
}
