// Stand-in for the vendor platform's GotoByNameController: a search-by-name popup (a host of the IDE's
// popups) over its model and the provider of its items, which describes each item as a menu row.
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.ProjectModel;

namespace JetBrains.Application.UI.Controls.GotoByName
{
  public abstract class GotoByNameController
  {
    public enum AddItemsBehavior
    {
      Append,
      InstantAtStart
    }

    protected GotoByNameController(Lifetime lifetime, GotoByNameModel model, IGotoControllerItemsProvider itemsProvider, ISolution solution,
      IMainWindowPopupWindowContext popupWindowContext, LibrariesFlag? librariesFlag)
    {
      Lifetime = lifetime;
      Model = model;
      ItemsProvider = itemsProvider;
      Solution = solution;
      LibrariesFlag = librariesFlag ?? GotoByName.LibrariesFlag.SolutionOnly;
      PopupWindowContext = popupWindowContext;
      model.FilterText.Change.Advise(lifetime, args =>
      {
        if (args.HasNew && args.New != null) Search(args.New);
      });
    }

    /// <summary>Asks the items provider for the filter text's items and puts their rows in the model.</summary>
    private void Search(string filterText)
    {
      Model.IsReady.Value = false;
      var rows = new System.Collections.Generic.List<JetPopupMenuItem>();
      ItemsProvider?.ConsumePresentableItems(new GotoItemsProviderModel(filterText, LibrariesFlag != GotoByName.LibrariesFlag.SolutionOnly),
        MenuItemsCountLimit, (items, behavior) =>
        {
          foreach (var item in items) rows.Add(Describe(item));
        });
      Model.Items = rows;
      Model.IsReady.Value = true;
    }

    /// <summary>Navigates to the occurrence of a row.</summary>
    public void ExecuteSelectedItem(JetPopupMenuItem item)
    {
      var occurrence = item.Key switch
      {
        IOccurrence found => found,
        (JetPopupMenuItem _, PresentableGotoItem gotoItem) => gotoItem.Occurrence,
        _ => null
      };
      occurrence?.Navigate(Solution, PopupWindowContext?.Source, TransferFocus);
    }

    public Lifetime Lifetime { get; }
    public GotoByNameModel Model { get; }
    public IGotoControllerItemsProvider ItemsProvider { get; }
    public ISolution Solution { get; }
    public LibrariesFlag LibrariesFlag { get; set; }
    public IMainWindowPopupWindowContext PopupWindowContext { get; }
    /// <summary>Whether navigating to a row focuses its editor.</summary>
    public bool TransferFocus { get; set; } = true;
    public bool LibrariesFlagAutoSwitch { get; set; } = true;
    public virtual int MenuItemsCountLimit => 100;

    /// <summary>The menu row of an item: its occurrence, described by its text.</summary>
    protected virtual JetPopupMenuItem Describe(PresentableGotoItem item) =>
      new JetPopupMenuItem(item.Occurrence, new MenuItemDescriptor(item.Occurrence?.DumpToString() ?? ""));

    protected virtual bool ShouldHighlightMatchingIndices() => true;
  }
}
