using DPA.Core.Assembler;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
  /// <summary>The analysis' scope of the open solution in the IDE, while the analysis is on; null while it is off.</summary>
  [SolutionComponent]
  public class SolutionScopeComponent
  {
    public IViewableProperty<SolutionScope> SolutionScope { get; } = new ViewableProperty<SolutionScope>(null);
  }
}
