using DPA.Core.Processing.Impl;
using JetBrains.Collections.Viewable;

namespace DPA.Core.SolutionComponents
{
  /// <summary>The issue filters the user set, and the way to add an exclude filter.</summary>
  public interface IFilterSettings
  {
    IReadonlyProperty<FilterState> FilterState { get; }
    void AddExcludeFilter(IssueFilter filter);
  }
}
