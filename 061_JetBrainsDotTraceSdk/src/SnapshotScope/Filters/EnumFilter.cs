/*
 * Exposes an enum-style filter model as a list of named values and lets callers select values by
 * name. The constructor builds a data pipeline: the model's key set and selected keys go through
 * EnumFilterModelBuilder.TopKeysAndSelected, and the result is paired with the model's payloads.
 * ComputeFilterData then turns each pair into one EnumFilterData per key. ComputeFilterData also
 * refills the name-to-key map that Select reads, so Select only accepts names from the most recent
 * computation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Common;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.Features.Filtration;
using JetBrains.DotTrace.Features.Filtration.InstantiatedFilters;
using JetBrains.Util;
using JetBrains.Util.DataStructures;
using JetBrains.Util.Special;

namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters
{
  public class EnumFilter<TKey> : IEnumFilter
  {
    private readonly IInstantiatedEnumFilter<TKey, LongPayload> myModelFilter;
    /// <summary>
    /// Maps each key's ToString text to the key. It is empty until ComputeFilterData first runs,
    /// and two keys with the same text make Add throw there.
    /// </summary>
    private readonly Dictionary<string, TKey> myKeys = new Dictionary<string, TKey>();
    private readonly IDataProvider<IEnumerable<EnumFilterData>> myPipeline;

    public EnumFilter([NotNull] IInstantiatedEnumFilter<TKey, LongPayload> modelFilter, IAttributedInputs inputs)
    {
      myModelFilter = modelFilter ?? throw new ArgumentNullException(nameof(modelFilter));

      // The payload map is passed both as raw Payloads to the key builder and as the pair's second
      // item. TransformSafe yields null when payloads are absent.
      myPipeline = Extension.FilterIntermediateUpdates(
        CombineEx.Combine(
          EnumFilterModelBuilder.TopKeysAndSelected(
            myModelFilter.Payloads
              .TransformSafe(a => a.Payloads, (PayloadsMap<TKey, LongPayload>)null),
            myModelFilter.SelectedKeys.Provider,
            myModelFilter.AllKeys,
            myModelFilter.TableDescriptor.Comparer,
            int.MaxValue,
            true),
          myModelFilter.Payloads),
        inputs)
        .Transform<Pair<IEnumerable<TKey>, PresentablePayloads<TKey, LongPayload>>, IEnumerable<EnumFilterData>>(ComputeFilterData);
    }

    public async Task<IEnumerable<EnumFilterData>> GetData()
    {
      // Waits with the SDK default timeout for the pipeline's first valid result.
      return await myPipeline.GetFirstValidResult(SdkDefaults.DefaultDataPipesRequestTimeout);
    }

    public void Select(params string[] names)
    {
      // Every name is checked before the selection is touched, so one unknown name leaves the
      // selection unchanged. For example, names A and X with keys {A, B} give "Unknown filter
      // value(s): 'X'. Available values: A, B".
      string[] namesToValidate = names.Where(name => !myKeys.ContainsKey(name)).ToArray();
      if (namesToValidate.Length > 0)
      {
        throw new ArgumentException(
          "Unknown filter value(s): " + string.Join(", ", namesToValidate.Select(n => $"'{n}'")) + ". " +
          "Available values: " + string.Join(", ", myKeys.Keys.OrderBy(k => k)));
      }

      // This is lazy, so the lookup runs inside With, after Clear. An empty names array therefore
      // just clears the selection.
      IEnumerable<TKey> keysToSelect = names.Select(name => myKeys[name]);

      myModelFilter.SelectedKeys.With(
        a =>
        {
          a.Clear();
          a.AddRange(keysToSelect);
        });
    }

    private IEnumerable<EnumFilterData> ComputeFilterData([CanBeNull] Pair<IEnumerable<TKey>, PresentablePayloads<TKey, LongPayload>> value)
    {
      // A null key sequence counts as empty. The array keeps both loops over the same keys.
      var availableKeys = (value.First ?? Enumerable.Empty<TKey>()).ToArray();
      // If no payload map exists, this stays null and every value reports a payload of 0.
      var getPayload = value.Second?.Payloads?.GetPayload;

      myKeys.Clear();
      foreach (TKey availableKey in availableKeys)
        myKeys.Add(availableKey.ToString(), availableKey);

      // The selection is copied once here, so each item's selected flag reflects the selection at
      // compute time.
      var selectedKeys = myModelFilter.SelectedKeys.ToHashSet();

      return availableKeys.Select(key => new EnumFilterData(key.ToString(), getPayload != null ? getPayload(key).Payload : 0L, selectedKeys.Contains(key)));
    }
  }
}
