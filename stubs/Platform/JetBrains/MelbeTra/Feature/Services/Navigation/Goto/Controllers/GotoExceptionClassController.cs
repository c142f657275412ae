// Stand-in for the vendor platform's GotoExceptionClassController: the search-by-name popup of exception types.
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Controllers
{
  public class GotoExceptionClassController : GotoByNameController
  {
    public GotoExceptionClassController(Lifetime lifetime, ISolution solution, LibrariesFlag librariesFlag, IMainWindowPopupWindowContext popupWindowContext,
      GotoTypeItemsProvider itemsProvider)
      : base(lifetime, new GotoByNameModel(lifetime), itemsProvider, solution, popupWindowContext, librariesFlag)
    {
    }
  }
}
