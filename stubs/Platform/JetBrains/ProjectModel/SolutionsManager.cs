// Stand-in for the vendor platform's SolutionsManager: the solution the shell has open.
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Application.Parts;

namespace JetBrains.ProjectModel
{
  [ShellComponent]
  public class SolutionsManager
  {
    public IViewableProperty<ISolution> Solution { get; } = new ViewableProperty<ISolution>(null);
  }
}
