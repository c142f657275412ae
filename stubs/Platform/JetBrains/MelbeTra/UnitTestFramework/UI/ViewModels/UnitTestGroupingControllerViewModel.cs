// Stand-in for the vendor platform's UnitTestGroupingControllerViewModel: the groupings a tree offers (its providers and the predefined groupings) and those selected.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public class UnitTestGroupingControllerViewModel
  {
    public UnitTestGroupingControllerViewModel(IUnitTestTreeViewModel treeViewModel, IUnitTestTreeGroupProviderMarker[] providers, UnitTestPredefinedGrouping[] predefinedGroupings)
    {
      TreeViewModel = treeViewModel;
      AllProviders = providers.ToDictionary(p => p.Key, p => new Selection(p));
      AllItems = predefinedGroupings.Select(g => (Item)new PredefinedSelection(this, g)).Concat(AllProviders.Values).ToList();
      SelectedItems.Reset(treeViewModel.Grouping.Value.Providers.Where(p => AllProviders.ContainsKey(p.Key)).Select(p => AllProviders[p.Key]));
      SelectedItems.CollectionChanged += (_, _) =>
        treeViewModel.Grouping.Value = new UnitTestGrouping(SelectedItems.Select(s => s.Provider).ToList());
    }

    public IUnitTestTreeViewModel TreeViewModel { get; }
    public IReadOnlyDictionary<string, Selection> AllProviders { get; }
    public IReadOnlyList<Item> AllItems { get; }
    public SelectionCollection SelectedItems { get; } = new SelectionCollection();

    public abstract class Item
    {
      public abstract string Name { get; }
    }

    public class Selection : Item
    {
      public Selection(IUnitTestTreeGroupProviderMarker provider) => Provider = provider;
      public IUnitTestTreeGroupProviderMarker Provider { get; }
      public override string Name => Provider.Key;
    }

    public class PredefinedSelection : Item
    {
      private readonly UnitTestGroupingControllerViewModel myOwner;
      private readonly UnitTestPredefinedGrouping myGrouping;

      public PredefinedSelection(UnitTestGroupingControllerViewModel owner, UnitTestPredefinedGrouping grouping)
      {
        myOwner = owner;
        myGrouping = grouping;
      }

      public override string Name => myGrouping.Name;

      public void Select() => myOwner.SelectedItems.Reset(myGrouping.Providers.Where(p => myOwner.AllProviders.ContainsKey(p.Key)).Select(p => myOwner.AllProviders[p.Key]));
    }

    public sealed class SelectionCollection : ObservableCollection<Selection>
    {
      public void Reset(IEnumerable<Selection> items)
      {
        Items.Clear();
        foreach (var item in items) Items.Add(item);
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
      }
    }
  }
}
