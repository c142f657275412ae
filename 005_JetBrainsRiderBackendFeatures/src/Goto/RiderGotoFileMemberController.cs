/*
 * Builds the popup controller for going to a member of one source file. The factory creates a
 * RiderGotoFileMemberItemsProvider scoped to that file and hands it to the private constructor.
 * The overrides cap the menu at 1000 items, pair each goto item with its menu entry and disable
 * matching-index highlighting.
 */
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Filters;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToMember;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Goto
{
  public class RiderGotoFileMemberController : GotoFileMemberController
  {
    /// <summary>
    /// Private, so the static factory is the only way to create this controller.
    /// </summary>
    private RiderGotoFileMemberController(Lifetime lifetime, [NotNull] ISolution solution, 
      LibrariesFlag librariesFlag, IMainWindowPopupWindowContext mainWindowPopupWindowContext, IGotoControllerItemsProvider itemsProvider)
      : base(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, itemsProvider)
    {
    }

    public static RiderGotoFileMemberController CreateRiderGotoFileMemberController(Lifetime lifetime,
        ISolution solution, IPsiSourceFile scopeData,
        IShellLocks locks, LibrariesFlag librariesFlag,
        IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      // The source file goes to the provider as its scope data. The provider, not the controller,
      // turns off the libraries flag auto switch.
      var itemsProvider =
        new RiderGotoFileMemberItemsProvider(lifetime, solution, scopeData);
      return new RiderGotoFileMemberController(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, itemsProvider);
    }

    public override int MenuItemsCountLimit => 1000;

    protected override JetPopupMenuItem Describe(PresentableGotoItem item)
    {
      // Each entry carries the base description together with the original item and uses the
      // shared descriptor below.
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
