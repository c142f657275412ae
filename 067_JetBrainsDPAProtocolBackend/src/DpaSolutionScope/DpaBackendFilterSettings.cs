/*
 * Supplies the issue filter state to core code and sends new exclude filters back to the protocol
 * solution.
 */
using DPA.Core.Processing.Impl;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.DPA.Protocol.Backend.DpaSolutionScope
{
  [UsedImplicitly]
  public class DpaBackendFilterSettings : IFilterSettings
  {
    private readonly DpaProtocolSolution mySolution;

    public DpaBackendFilterSettings(DpaProtocolSolution solution, IShellLocks locks, Lifetime lifetime)
    {
      {
        mySolution = solution;
        // Starts with empty filter lists so FilterState holds a value before the solution
        // publishes one.
        var filterStateProperty = new ViewableProperty<FilterState>(new FilterState(EmptyList<IssueFilter>.Instance,
          EmptyList<IssueFilter>.Instance));
        FilterState = filterStateProperty;
        // Values from the solution are moved to the main thread first, then copied into the local
        // property.
        solution.FilterState.SwitchToMainThread(lifetime, locks)
          .Advise(lifetime, filterState => filterStateProperty.Value = filterState);
      }
    }

    public IReadonlyProperty<FilterState> FilterState { get; }

    public void AddExcludeFilter(IssueFilter filter)
    {
      // The local FilterState is not changed here; it changes only when the solution publishes a
      // new state.
      mySolution.AddExcludeFilter.Fire(filter);
    }
  }
}
