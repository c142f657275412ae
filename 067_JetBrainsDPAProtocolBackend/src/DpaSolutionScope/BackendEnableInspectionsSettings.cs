/*
 * Supplies inspection enable states to core code from the protocol solution. Each update of the
 * solution's list is turned into a dictionary keyed by issue type and exposed through a
 * main-thread view, and the allocations-under-debugging flag is passed through as the same
 * property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model;
using DPA.Core.Presentation;
using DPA.Core.Util;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.DPA.Protocol.Backend.DpaSolutionScope
{
  [UsedImplicitly]
  public class BackendEnableInspectionsSettings : IEnableInspectionsSettings
  {
    public IReadonlyProperty<IReadOnlyDictionary<IssueType, bool>> RequestedInspections
    {
      get { throw new NotImplementedException("RequestedInspections"); }
    }

    public IReadonlyProperty<IReadOnlyDictionary<IssueType, bool>> EnabledInspections { get; }
    public IReadonlyProperty<bool> EnableAllocationsUnderDebugging { get; }

    public BackendEnableInspectionsSettings(DpaProtocolSolution solution, IShellLocks locks, Lifetime lifetime)
    {
      {
        var enableInspectionsProperty =
          new ViewableProperty<IReadOnlyDictionary<IssueType, bool>>();
        solution.EnabledInspections.Advise(lifetime,
          h => enableInspectionsProperty.Value = h.ToDictionary(element => element.IssueType, element => element.IsEnabled));
        // Readers see each change only after it has been moved to the main thread via the shell
        // locks.
        EnabledInspections = enableInspectionsProperty.SwitchToMainThread(lifetime, locks);
      }

      // Passed through as is, so readers observe the solution's own property and its thread.
      EnableAllocationsUnderDebugging = solution.EnableAllocationsUnderDebugging;
    }


    public void SetEnable(IssueType type, bool value)
    {
      throw new NotImplementedException();
    }
  }
}
