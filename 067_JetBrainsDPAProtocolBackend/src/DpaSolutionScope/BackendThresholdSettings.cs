/*
 * Supplies per-issue-type thresholds to core code from the protocol solution, rebuilding a
 * dictionary keyed by issue type on every update of the solution's threshold list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model;
using DPA.Core.Presentation;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Protocol.Backend.DpaSolutionScope
{
  [UsedImplicitly]
  public class BackendThresholdSettings : IThresholdSettings
  {
    public IReadonlyProperty<IReadOnlyDictionary<IssueType, long>> Thresholds { get; }

    public BackendThresholdSettings(DpaProtocolSolution solution, Lifetime lifetime)
    {
      {
        // Starts with an empty dictionary so readers get a value before the first update arrives.
        var thresholdsProperty = new ViewableProperty<IReadOnlyDictionary<IssueType, long>>(new Dictionary<IssueType, long>());
        Thresholds = thresholdsProperty;
        solution.Thresholds.Advise(lifetime,
          h => thresholdsProperty.Value = h.ToDictionary(e => e.IssueType, e => e.Threshold));
      }
    }

    public void SetThreshold(IssueType type, long modelValue)
    {
      throw new NotImplementedException();
    }
  }
}
