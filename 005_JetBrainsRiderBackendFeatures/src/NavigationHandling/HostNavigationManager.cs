/*
 * Swaps the final step of the navigation manager. The inherited selection logic still picks a
 * point, but the point is handed to NavigationHost instead of being navigated here. The base
 * success check is satisfied by always reporting success.
 */
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.CustomHighlighting;
using JetBrains.MelbeTra.Feature.Services.Presentation;
using JetBrains.MelbeTra.Psi;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.NavigationHandling
{
  [SolutionComponent]
  internal class HostNavigationManager : NavigationManagerImpl
  {
    private readonly ILogger myLogger;
    /// <summary>
    /// The single target of every navigation request this manager performs.
    /// </summary>
    private readonly NavigationHost myNavigationHost;

    public HostNavigationManager(ILogger logger, NavigationHost navigationHost,
      Lifetime lifetime,
      IShellLocks shellLocks, IUIApplication environment, DocumentManager documentManager, ITextControlManager textControlManager,
      IEditorManager editorManager, CustomHighlightingManager customHighlightingManager,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext, SolutionFeaturePartsContainer featurePartsContainer,
      IFileLocationsBlacklist fileLocationsBlacklist)
      : base(lifetime, shellLocks, environment, documentManager, textControlManager, editorManager, customHighlightingManager,
        mainWindowPopupWindowContext, featurePartsContainer, fileLocationsBlacklist)
    {
      myLogger = logger;
      myNavigationHost = navigationHost;
    }

    /// <summary>
    /// Passes the point and options to NavigationHost.SendNavigation unchanged. That call may
    /// navigate locally, send a solution-view request over the protocol, or show a tooltip.
    /// </summary>
    protected override bool PerformNavigate(INavigationPoint point, NavigationOptions options)
    {
      myNavigationHost.SendNavigation(point, options);
      // Always pretend that we are successful, so that common algorithms (like choosing location)
      // don't fail
      return true;
    }
  }
}
