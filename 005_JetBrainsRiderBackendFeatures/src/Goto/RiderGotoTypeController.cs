/*
 * Builds the popup controller for going to a type. The factory creates a GotoTypeItemsProvider
 * labelled with the type kind text and with advanced search off. It wraps the provider in this
 * controller with the libraries flag auto switch off and sets the type-name caption. The overrides
 * cap the menu at 1000 items, pair each goto item with its menu entry and disable matching-index
 * highlighting.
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
  public class RiderGotoTypeController : GotoTypeController
  {
    protected RiderGotoTypeController(Lifetime lifetime, [NotNull] ISolution solution, 
      LibrariesFlag librariesFlag, IMainWindowPopupWindowContext mainWindowPopupWindowContext,
      GotoTypeItemsProvider itemsProvider)
      : base(lifetime, new GotoByNameModel(lifetime), itemsProvider, solution, mainWindowPopupWindowContext, librariesFlag)
    {
    }

    public override int MenuItemsCountLimit => 1000;

    [NotNull]
    public static RiderGotoTypeController CreateRiderGotoTypeController(Lifetime lifetime, [NotNull] ISolution solution, 
      LibrariesFlag librariesFlag, [NotNull] IShellLocks locks, [NotNull] ITaskHost tasks, 
      IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      // The fourth argument is true here, where the exception controller passes false.
      var itemsProvider = new GotoTypeItemsProvider(lifetime, solution, Strings.DeclaredElementKind_Type_Text, true)
        {ActivateAdvancedSearch = false};
#pragma warning disable 618
      // Warning 618 (use of an obsolete member) is silenced just for this initializer.
      var gotoTypeController = new RiderGotoTypeController(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, itemsProvider) { LibrariesFlagAutoSwitch = false};
#pragma warning restore 618
      gotoTypeController.Model.CaptionText.Value = Strings.EnterTypeName_Text;
      return gotoTypeController;
    }
    
    protected override JetPopupMenuItem Describe(PresentableGotoItem item)
    {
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
