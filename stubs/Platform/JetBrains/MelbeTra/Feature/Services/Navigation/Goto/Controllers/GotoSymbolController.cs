// Stand-in for the vendor platform's GotoSymbolController: the search-by-name popup of symbols.
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Controllers
{
  public class GotoSymbolController : GotoByNameController
  {
    public GotoSymbolController(Lifetime lifetime, ISolution solution, LibrariesFlag librariesFlag, IMainWindowPopupWindowContext popupWindowContext,
      GotoSymbolItemsProvider itemsProvider)
      : base(lifetime, new GotoByNameModel(lifetime), itemsProvider, solution, popupWindowContext, librariesFlag)
    {
    }
  }
}
