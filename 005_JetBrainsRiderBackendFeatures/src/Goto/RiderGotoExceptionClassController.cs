/*
 * Builds the popup controller for going to an exception class. The static factory creates a
 * GotoTypeItemsProvider labelled with the exception text, wraps it in this controller and sets the
 * caption. The overrides cap the menu at 1000 items, attach each goto item to its menu entry and
 * turn off matching-index highlighting.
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
  public class RiderGotoExceptionClassController : GotoExceptionClassController
  {
    /// <summary>
    /// Protected, so code outside the class hierarchy goes through
    /// CreateRiderGotoExceptionClassController, which also configures the provider and the caption.
    /// </summary>
    protected RiderGotoExceptionClassController(Lifetime lifetime, [NotNull] ISolution solution, LibrariesFlag librariesFlag, 
      IMainWindowPopupWindowContext mainWindowPopupWindowContext,
      GotoTypeItemsProvider itemsProvider)
      : base(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, itemsProvider)
    {
    }

    public override int MenuItemsCountLimit => 1000;

    [NotNull]
    public static RiderGotoExceptionClassController CreateRiderGotoExceptionClassController(Lifetime lifetime, [NotNull] ISolution solution, 
      LibrariesFlag librariesFlag, 
      [NotNull] IShellLocks locks, [NotNull] ITaskHost tasks, 
      IMainWindowPopupWindowContext mainWindowPopupWindowContext)
    {
      // Advanced search is switched off on the provider before the controller receives it.
      var typeItemsProvider = new GotoTypeItemsProvider(lifetime, solution, Strings.Exception_Text, false)
        {ActivateAdvancedSearch = false};
#pragma warning disable 618
      // Warning 618 (use of an obsolete member) is silenced only around this initializer, which
      // turns off the libraries flag auto switch.
      var gotoExceptionClassController = new RiderGotoExceptionClassController(lifetime, solution, librariesFlag, mainWindowPopupWindowContext, typeItemsProvider) { LibrariesFlagAutoSwitch = false };
#pragma warning restore 618
      gotoExceptionClassController.Model.CaptionText.Value = Strings.EnterTypeName_Text;
      return gotoExceptionClassController;
    }
    
    protected override JetPopupMenuItem Describe(PresentableGotoItem item)
    {
      // The entry's data is a tuple of the base description and the original item, so the item can
      // be recovered from the menu entry. Every entry shares one descriptor.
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
