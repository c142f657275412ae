// Stand-in for the vendor platform's GotoFileMemberController: the search-by-name popup of a file's members.
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;

namespace JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToMember
{
  /// <summary>
  /// Builds a new model on the lifetime and hands everything to its base.
  /// </summary>
  public class GotoFileMemberController : GotoByNameController
  {
    public GotoFileMemberController(Lifetime lifetime, ISolution solution, LibrariesFlag librariesFlag, IMainWindowPopupWindowContext popupWindowContext,
      IGotoControllerItemsProvider itemsProvider)
      : base(lifetime, new GotoByNameModel(lifetime), itemsProvider, solution, popupWindowContext, librariesFlag)
    {
    }
  }
}
