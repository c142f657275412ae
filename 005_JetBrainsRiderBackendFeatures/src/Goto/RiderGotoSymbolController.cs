/*
 * Builds the popup controller for going to a symbol. The constructor creates its own
 * RiderGotoSymbolItemsProvider and passes the multicore flag through to it. The factory enables
 * multicore and sets the type-name caption. The overrides cap the menu at 1000 items, pair each
 * goto item with its menu entry and disable matching-index highlighting.
 */
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Controllers;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Goto
{
  public class RiderGotoSymbolController : GotoSymbolController
  {
    /// <summary>
    /// Protected. The provider is built here from the lifetime, the solution and enableMulticore,
    /// so no provider is accepted as an argument.
    /// </summary>
    protected RiderGotoSymbolController(Lifetime lifetime, [NotNull] ISolution solution, 
      LibrariesFlag librariesFlag, [NotNull] string sDeclaredElementKindDisplayName, 
      IShellLocks locks, ITaskHost tasks, IMainWindowPopupWindowContext mainWindowPopupWindowContext, bool enableMulticore = false)
      : base(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, new RiderGotoSymbolItemsProvider(lifetime, solution, enableMulticore))
    {
    }

    [NotNull]
    public static RiderGotoSymbolController CreateRiderGotoSymbolController(Lifetime lifetime, [NotNull] ISolution solution, 
      LibrariesFlag librariesFlag, [NotNull] IShellLocks locks, [NotNull] ITaskHost tasks, 
      IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      // The last argument, true, turns on multicore in the items provider.
      var gotoSymbolController =
        new RiderGotoSymbolController(lifetime, solution, librariesFlag, "type", locks, tasks, mainWindowPopupWindowContext, true);
      gotoSymbolController.Model.CaptionText.Value = Strings.EnterTypeName_Text;
      return gotoSymbolController;
    }

    public override int MenuItemsCountLimit => 1000;

    protected override JetPopupMenuItem Describe(PresentableGotoItem item)
    {
      // The base description and the item travel together as the entry's data, under the shared
      // descriptor.
      return new JetPopupMenuItem((base.Describe(item), item), ourMenuItemDescriptor);
    }

    protected override bool ShouldHighlightMatchingIndices()
    {
      return false;
    }

    private static readonly MenuItemDescriptor ourMenuItemDescriptor =
      new MenuItemDescriptor("");
  }
}
