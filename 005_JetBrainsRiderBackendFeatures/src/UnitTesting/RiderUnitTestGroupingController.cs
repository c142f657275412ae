/*
 * Adds a way for Rider to drive the unit test grouping view model. Toggle applies the choice at a
 * position in AllItems, and every change to the selected items fires OnRefresh with the full
 * AllItems list, so listeners redraw the whole list each time.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public class RiderUnitTestGroupingController : UnitTestGroupingControllerViewModel
  {
    [NotNull] private readonly ILogger myLogger;

    [NotNull] public ISignal<IEnumerable<Item>> OnRefresh { get; }

    public RiderUnitTestGroupingController([NotNull] ILogger logger, [NotNull] IUnitTestTreeViewModel treeViewModel, [NotNull] IUnitTestTreeGroupProviderMarker[] providers, [NotNull] UnitTestPredefinedGrouping[] predefinedGroupings) : base(treeViewModel, providers, predefinedGroupings)
    {
      myLogger = logger;
      OnRefresh = new Signal<IEnumerable<Item>>();
      // Any change fires this, including the bulk Reset in Toggle. Listeners always get AllItems,
      // not the changed entries.
      SelectedItems.CollectionChanged += (_, _) => OnRefresh.Fire(AllItems);
    }
    
    /// <summary>
    /// A negative index restores the providers of the tree's current grouping. Otherwise the item
    /// at that index is applied.
    /// </summary>
    public void Toggle(int index)
    {
      myLogger.Verbose($"Grouping will be updated to {index}...");
      if (index < 0)
      {
        // Reset to default selection
        SelectedItems.Reset(TreeViewModel.Grouping.Value.Providers.Select(x => AllProviders[x.Key]));
      }
      else
      {
        var item = AllItems[index];
        if (item is PredefinedSelection predefinedSelection)
        {
          myLogger.Verbose($"Grouping {predefinedSelection.Name} will be selected...");
          // A predefined selection applies itself and does not touch SelectedItems directly here.
          predefinedSelection.Select();
        }
        else if (item is Selection selection)
        {
          // A plain selection toggles: if it is present it is removed, and if absent it is added.
          // Either change fires OnRefresh.
          if (SelectedItems.Contains(selection))
            SelectedItems.Remove(selection);
          else
          {
            SelectedItems.Add(selection);
          }
        }
      }
      
      myLogger.Trace($"Grouping was updated to {index}");
    }
  }
}
