// Stand-in for the vendor platform's GotoTypeController: the search-by-name popup of types.
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Controllers
{
  public class GotoTypeController : GotoByNameController
  {
    public GotoTypeController(Lifetime lifetime, GotoByNameModel model, GotoTypeItemsProvider itemsProvider, ISolution solution,
      IMainWindowPopupWindowContext popupWindowContext, LibrariesFlag librariesFlag)
      : base(lifetime, model, itemsProvider, solution, popupWindowContext, librariesFlag)
    {
    }
  }
}
