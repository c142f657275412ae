/*
 * Represents one choice of a yes/no filter as a toggle: yes, no, or none (null). Its name comes
 * from the model's name presenter, or "None" for null. Activating it writes the choice into the
 * model's SelectedValue. GetData reads the model's payloads once and reports the payload for the
 * choice, or for none the sum of both.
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
using JetBrains.DotTrace.Features.Filtration.Payloads;
using JetBrains.DotTrace.Features.Numerics.Formatters;
using JetBrains.Util;
using AsyncManualResetEvent = JetBrains.Util.Threading.AsyncManualResetEvent;

namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters
{
  public class YesNoFilter : ToggleFilterBase
  {
    private readonly IInstantiatedYesNoFilter<LongPayload> myModelFilter;
    private readonly bool? myYesNoKey;

    /// <summary>
    /// The base call receives a lambda that captures yesNoKey. Activation therefore later sets
    /// SelectedValue to this option's key, including null.
    /// </summary>
    public YesNoFilter([NotNull] IInstantiatedYesNoFilter<LongPayload> modelFilter, bool? yesNoKey) : base(
      yesNoKey is null ? "None" : modelFilter.NamePresenter(yesNoKey.Value).Text,
      () => modelFilter.SelectedValue.Value = yesNoKey)
    {
      myModelFilter = modelFilter ?? throw new ArgumentNullException(nameof(modelFilter));
      myYesNoKey = yesNoKey;
    }

    public override async Task<FilterData> GetData()
    {
      FilterData data = default;
      var listening = ConstructorEx.AsDataController(true);
      var dataIsSet = new AsyncManualResetEvent();

      myModelFilter.Payloads
        .SubscribeWithConsistencyState(
          listening,
          state => state.HasValue,
          state => UpdateValue(state.Value));

      await dataIsSet.WaitAsync();

      return data;

      void UpdateValue([CanBeNull] PresentablePayloads<bool, LongPayload> value)
      {
        // Turning listening off keeps the result at the first consistent payloads.
        listening.Value = false;

        var getPayload = value?.Payloads?.GetPayload;

        long filteredValue = 0;
        // With yes payload 7 and no payload 3, the None option reports 10 and the yes option
        // reports 7. If there is no payload map, the value stays 0.
        if (getPayload is not null)
          filteredValue = myYesNoKey is null
            ? getPayload(true).Payload + getPayload(false).Payload
            : getPayload(myYesNoKey.Value).Payload;

        // Both flags are always true for yes/no options; only the value varies.
        data = new FilterData(true, true, filteredValue);
        dataIsSet.Set();
      }
    }
  }
}
