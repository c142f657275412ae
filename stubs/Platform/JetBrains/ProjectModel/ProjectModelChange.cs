// Stand-in for the vendor platform's ProjectModelChange: a change of an element of the project
// model, with the changes of the elements below it; a visitor walks them.
using System.Collections.Generic;

namespace JetBrains.ProjectModel
{
  public class ProjectModelChange
  {
    private readonly List<ProjectModelChange> myChildren = new List<ProjectModelChange>();

    public ProjectModelChange(IProjectModelElement element, ProjectModelChangeType changeType)
    {
      ProjectModelElement = element;
      ChangeType = changeType;
    }

    public IProjectModelElement ProjectModelElement { get; }
    public ProjectModelChangeType ChangeType { get; }
    public bool IsAdded => (ChangeType & ProjectModelChangeType.ADDED) != 0;
    public bool IsRemoved => (ChangeType & ProjectModelChangeType.REMOVED) != 0;
    public bool IsMovedIn => (ChangeType & ProjectModelChangeType.MOVED_IN) != 0;
    public bool IsMovedOut => (ChangeType & ProjectModelChangeType.MOVED_OUT) != 0;
    public bool IsPropertiesChanged => (ChangeType & ProjectModelChangeType.PROPERTIES) != 0;
    public bool IsExternallyChanged => (ChangeType & ProjectModelChangeType.EXTERNAL_CHANGE) != 0;
    public bool IsTargetFrameworkChanged => (ChangeType & ProjectModelChangeType.TARGET_FRAMEWORK) != 0;

    public ProjectModelChange AddChild(ProjectModelChange child)
    {
      myChildren.Add(child);
      return this;
    }

    public IEnumerable<ProjectModelChange> GetChildren() => myChildren;

    /// <summary>Whether elements below the changed one changed too.</summary>
    public bool IsSubtreeChanged => myChildren.Count > 0;

    /// <summary>Whether the change is the opening or the closing of the solution (whose elements are all added or removed).</summary>
    public bool IsOpeningSolution => ProjectModelElement is ISolution && IsAdded;
    public bool IsClosingSolution => ProjectModelElement is ISolution && IsRemoved;

    public virtual void Accept(RecursiveProjectModelChangeDeltaVisitor visitor) => visitor.VisitDelta(this);

    public override string ToString() => $"{ChangeType} {ProjectModelElement?.Name}";
  }
}
