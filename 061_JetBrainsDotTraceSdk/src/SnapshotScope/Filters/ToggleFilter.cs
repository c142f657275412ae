/*
 * Reports a radio-button filter as FilterData. It combines the model's enabled flag with its
 * payload and returns the first consistent value.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Common;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.Features.Filtration.InstantiatedFilters;
using JetBrains.DotTrace.Features.Numerics;
using JetBrains.Annotations;
using JetBrains.Util;
using AsyncManualResetEvent = JetBrains.Util.Threading.AsyncManualResetEvent;

namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters
{
  public class ToggleFilter : ToggleFilterBase
  {
    private readonly IInstantiatedRadioButtonFilter<LongPayload> myModelFilter;

    public override async Task<FilterData> GetData()
    {
      FilterData data = default;
      // The controller starts true so the subscription listens. UpdateValue sets it false, which
      // stops further updates after the first value.
      var listening = ConstructorEx.AsDataController(true);
      var dataIsSet = new AsyncManualResetEvent();

      CombineEx.Combine(myModelFilter.IsEnabled, myModelFilter.PayloadProvider)
        .SubscribeWithConsistencyState(
          listening,
          state => state.HasValue,
          state => UpdateValue(state.Value));

      // There is no timeout here; the call completes only once UpdateValue has run.
      await dataIsSet.WaitAsync();

      return data;

      void UpdateValue(Pair<bool, PresentablePayload<LongPayload>> value)
      {
        listening.Value = false;

        // FilterData takes the enabled flag, a fixed true, and the numeric payload.
        data = new FilterData(value.First, true, value.Second.Payload.Payload);
        dataIsSet.Set();
      }
    }
  }
}
