/*
 * Configures the symbol navigation popup controller for Rider. Instances come only from two static
 * factories. They differ only in the item provider they pass to the base controller, and both set
 * the same caption text after construction. The overrides raise the menu size limit, attach the
 * source item to each described menu item, and turn off highlighting of matched characters.
 */
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Collections;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Controllers;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.PendingNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ShortcutsHelpers;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.DataStructures;

namespace JetBrains.Rider.Backend.Features.Goto
{
  public class RiderGotoSymbolController : GotoSymbolController
  {
    /// <summary>
    /// Private, so every instance goes through a factory, and the caption is always set before the
    /// controller is handed out.
    /// </summary>
    private RiderGotoSymbolController(Lifetime lifetime, [NotNull] ISolution solution, LibrariesFlag librariesFlag,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext, RiderGotoSymbolItemsProvider provider)
      : base(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, provider)
    {
    }

    [NotNull] public static RiderGotoSymbolController CreateRiderGotoSymbolController(Lifetime lifetime, [NotNull] ISolution solution,
      LibrariesFlag librariesFlag, IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      var controller = new RiderGotoSymbolController(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, new RiderGotoSymbolItemsProvider(lifetime, solution, true));
      controller.Model.CaptionText.Value = Strings.EnterTypeName_Text;

      return controller;
    }


    /// <summary>
    /// Identical to the factory above, except that the base controller receives a
    /// RiderGlobalGotoSymbolItemsProvider instead of a RiderGotoSymbolItemsProvider.
    /// </summary>
    [NotNull] public static RiderGotoSymbolController CreateRiderGlobalGotoSymbolController(Lifetime lifetime, [NotNull] ISolution solution,
      LibrariesFlag librariesFlag, IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      var controller = new RiderGotoSymbolController(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, new RiderGlobalGotoSymbolItemsProvider(lifetime, solution, true));
      controller.Model.CaptionText.Value = Strings.EnterTypeName_Text;

      return controller;
    }

    /// <summary>
    /// A single descriptor instance is shared by every menu item that Describe creates.
    /// </summary>
    private static readonly MenuItemDescriptor ourMenuItemDescriptor = new MenuItemDescriptor("");

    public override int MenuItemsCountLimit =>
      1000;

    protected override JetPopupMenuItem Describe(PresentableGotoItem item)
    {
      // The menu item's data is a tuple of the base description and the original goto item, so
      // code that receives the menu item can reach both.
      return new JetPopupMenuItem((base.Describe(item), item), ourMenuItemDescriptor);
    }

    protected override bool ShouldHighlightMatchingIndices()
    {
      return false;
    }
  }
}
