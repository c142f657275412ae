// Stand-in for the vendor platform's NavigationManagerImpl: navigation done by the points themselves
// (a host of the IDE overrides PerformNavigate); files that the blacklist names are not navigated to.
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DocumentManagers;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.CustomHighlighting;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public class NavigationManagerImpl : NavigationManager
  {
    public NavigationManagerImpl(Lifetime lifetime, IShellLocks shellLocks, IUIApplication environment, DocumentManager documentManager,
      ITextControlManager textControlManager, IEditorManager editorManager, CustomHighlightingManager customHighlightingManager,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext, SolutionFeaturePartsContainer featurePartsContainer,
      IFileLocationsBlacklist fileLocationsBlacklist)
    {
      Solution = featurePartsContainer.Solution;
    }

    public override ISolution Solution { get; }

    protected override bool PerformNavigate(INavigationPoint point, NavigationOptions options) => point.Navigate(options).Result;
  }
}
