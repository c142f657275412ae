/*
 * Keeps a table of size thresholds in bytes for each issue type. The values are read from the
 * application-wide DpaSettings and published through one data controller, which both Sink and
 * DataProvider expose. The constructor computes the table once. After that, changes to the
 * Thresholds entry go through a one-second grouping event into UpdateThresholds. SetThreshold
 * stores only values that differ from the built-in defaults, so the stored entry holds overrides
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model;
using DPA.Core.Settings;
using DPA.Core.Util;
using JetBrains;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.EntryIndexedBy;
using JetBrains.Application.Threading;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Threading;
using JetBrains.Util;

namespace DPA.Core.SolutionComponents
{
  [SolutionComponent]
  public class ThresholdSettings : IThresholdSettings
  {
    /// <summary>
    /// Built-in defaults; any issue type missing here falls back to FallbackThreshold, which is 0.
    /// </summary>
    private static readonly Dictionary<IssueType, long> ourDefaultThresholds = new Dictionary<IssueType, long>
    {
      {IssueType.Closure, SizeConverter.MBToBytes(50)},
      {IssueType.TopSoh, SizeConverter.MBToBytes(100)},
      {IssueType.Loh, SizeConverter.MBToBytes(50)}
    };

    private const int FallbackThreshold = 0;
    private readonly IDataController<IReadOnlyDictionary<IssueType, long>> myController;
    private readonly IContextBoundSettingsStoreLive myBoundSettings;

    public ThresholdSettings(Lifetime lifetime, ISettingsStore settingsStore, IShellLocks shellLocks)
    {
      myController = DataProviders.Create<IReadOnlyDictionary<IssueType, long>>(null);
      myBoundSettings = settingsStore
        .BindToContextLive(lifetime, ContextRange.ApplicationWide);
      var thresholds = settingsStore.Schema.GetIndexedEntry<DpaSettings, IssueType, long>(s => s.Thresholds);
      var updateProvider = shellLocks.GroupingEvents.CreateEvent(lifetime,
        "DpaThresholdsUpdatedGrouping", TimeSpan.FromSeconds(1), Rgc.Guarded, UpdateThresholds);
      // Only changes that include the Thresholds entry fire the grouping event; other DpaSettings
      // changes leave the table alone.
      myBoundSettings.Changed.Advise(lifetime, args =>
      {
        if (args.ChangedEntries.Contains(thresholds))
          updateProvider.Incoming.Fire();
      });
      // Without this call, the controller would keep its initial null value until the first
      // threshold change arrived.
      UpdateThresholds();
  
      Sink = myController.ToSink(lifetime);
      DataProvider = myController;
    }
    
    public IDataSink<IReadOnlyDictionary<IssueType, long>> Sink { get; }
    public IDataProvider<IReadOnlyDictionary<IssueType, long>> DataProvider { get; }
    private void UpdateThresholds()
    {
      var store = myBoundSettings.GetKey<DpaSettings>(SettingsOptimization.OptimizeDefault);
      // Builds one entry for every IssueType value. For example, with nothing stored for Loh, the
      // entry holds the 50 MB default; a type absent from the defaults gets 0.
      var value = EnumEx.GetValues<IssueType>()
        .ToDictionary(issueType => issueType, issueType =>
        {
          return store.Thresholds.Get(issueType, GetDefaultThreshold(issueType));
        });
      myController.Value = value;
    }

    private static long GetDefaultThreshold(IssueType issueType)
    {
      return ourDefaultThresholds.GetValueSafe(issueType, FallbackThreshold);
    }

    public void SetThreshold(IssueType type, long valueInBytes)
    {
      // A value equal to the default removes the stored override instead. For example, setting
      // TopSoh to 100 MB in bytes deletes its entry, and UpdateThresholds then reads the same 100
      // MB from the defaults.
      if (valueInBytes != GetDefaultThreshold(type))
      {
        myBoundSettings.SetIndexedValue<DpaSettings, IssueType, long>(s => s.Thresholds, type, valueInBytes);
      }
      else
      {
        myBoundSettings.RemoveIndexedValue<DpaSettings, IssueType, long>(s => s.Thresholds, type);
      }
    }
  }
}
