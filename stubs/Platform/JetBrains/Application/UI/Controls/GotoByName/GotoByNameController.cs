// Stand-in for the vendor platform's GotoByNameController: a search-by-name popup (a host of the IDE's
// popups) over its model and the provider of its items, which describes each item as a menu row.
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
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
    }

    public Lifetime Lifetime { get; }
    public GotoByNameModel Model { get; }
    public IGotoControllerItemsProvider ItemsProvider { get; }
    public ISolution Solution { get; }
    public LibrariesFlag LibrariesFlag { get; set; }
    public bool LibrariesFlagAutoSwitch { get; set; } = true;
    public virtual int MenuItemsCountLimit => 100;

    /// <summary>The menu row of an item: its occurrence, described by its text.</summary>
    protected virtual JetPopupMenuItem Describe(PresentableGotoItem item) =>
      new JetPopupMenuItem(item.Occurrence, new MenuItemDescriptor(item.Occurrence?.DumpToString() ?? ""));

    protected virtual bool ShouldHighlightMatchingIndices() => true;
  }
}
