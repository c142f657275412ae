// Stand-in for the vendor platform's GotoClassMemberController: the search-by-name popup of a class's members.
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToClassMember
{
  /// <summary>
  /// Keeps the primary source file and hands the rest, except the external sources service, to its
  /// base.
  /// </summary>
  public class GotoClassMemberController : GotoByNameController
  {
    public GotoClassMemberController(Lifetime lifetime, GotoByNameModel model, IMainWindowPopupWindowContext popupWindowContext,
      IExternalSourcesNavigationContextService externalSourcesService, ISolution solution, LibrariesFlag? librariesFlag,
      IGotoControllerItemsProvider itemsProvider, IPsiSourceFile primaryPsiSourceFile)
      : base(lifetime, model, itemsProvider, solution, popupWindowContext, librariesFlag)
    {
      PrimaryPsiSourceFile = primaryPsiSourceFile;
    }

    public IPsiSourceFile PrimaryPsiSourceFile { get; }
  }
}
