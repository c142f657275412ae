using System.Linq;
using DPA.Core.Processing.Impl;
using DPA.Core.SolutionComponents;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
  /// <summary>The issue filters of the solution in the IDE: none at first, and the exclusions the user adds.</summary>
  [SolutionComponent]
  public class FilterSettings : IFilterSettings
  {
    private readonly ViewableProperty<FilterState> myFilterState =
      new ViewableProperty<FilterState>(new FilterState(new IssueFilter[0], new IssueFilter[0]));

    public IReadonlyProperty<FilterState> FilterState => myFilterState;

    public void AddExcludeFilter(IssueFilter filter)
    {
      var state = myFilterState.Value;
      myFilterState.Value = new FilterState(state.IncludeFilters, state.ExcludeFilters.Append(filter));
    }
  }
}
