/*
 * Hooks the local client's alt-enter controller to the solution's protocol model. The controller
 * constructor wraps the solution's RiderAltEnterModel in an adapter that exposes only the popup
 * and popup-request properties. It then hands that adapter to the base class's
 * AdviseAltEnterModel, so the shared controller logic reacts to those two properties without
 * depending on the concrete model type.
 */
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.IDE;
using JetBrains.IDE.PerClientComponents;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Intentions;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Intentions.Bulbs;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Popups;
using JetBrains.TextControl.JetActionMargin;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Intentions
{
  [SolutionPerClientComponent(ClientKind.Local)]
  public class RiderAltEnterController : AltEnterControllerBase
  {
    public RiderAltEnterController(ILogger logger, Lifetime lifetime, BulbItems bulbItems, ISolution solution,
      IShellLocks shellLocks, RiderBulbMenuComponent bulbMenuComponent,
      IJetActionEditorMarginBehavior actionMarginBehavior, IUiContextModel uiContextModel)
      : base(logger, lifetime, bulbItems, shellLocks, bulbMenuComponent, actionMarginBehavior, uiContextModel)
    {
      // The subscription made by AdviseAltEnterModel is bound to the component lifetime passed in,
      // so it ends when this per-client component is torn down.
      var riderAltEnterModel = new RiderAltEnterModelAdapter(solution.GetProtocolSolution().GetRiderAltEnterModel());
      AdviseAltEnterModel(lifetime, riderAltEnterModel);
    }
  }

  /// <summary>
  /// Narrows RiderAltEnterModel to the IAltEnterModelAdapter surface the base controller expects;
  /// both properties are fixed at construction.
  /// </summary>
  public class RiderAltEnterModelAdapter: IAltEnterModelAdapter
  {
    public IViewableProperty<IRdPopupMenuModel> AltEnterPopup { get; }
    public IViewableProperty<bool> AltEnterPopupRequested { get; }

    public RiderAltEnterModelAdapter(RiderAltEnterModel altEnterModel)
    {
      AltEnterPopup = altEnterModel.AltEnterPopup;
      AltEnterPopupRequested = altEnterModel.AltEnterPopupRequested;
    }
  }
}
