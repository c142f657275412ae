// Stand-in for the vendor platform's ProjectModelUpdateStates: whether the project model is being
// updated.
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel
{
  [SolutionComponent]
  public class ProjectModelUpdateStates
  {
    public IViewableProperty<bool> IsUpdating { get; } = new ViewableProperty<bool>(false);
  }
}
