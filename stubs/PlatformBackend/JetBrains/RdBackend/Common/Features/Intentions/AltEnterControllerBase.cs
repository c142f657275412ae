// Stand-in for the vendor platform's AltEnterControllerBase: answers the other side's requests for
// the popup of the actions at the caret. The actions are the bulb items of the code model (not
// here), so a request is taken and answered with no popup.
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Intentions.Bulbs;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.TextControl.JetActionMargin;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Intentions
{
  public abstract class AltEnterControllerBase
  {
    private readonly ILogger myLogger;

    protected AltEnterControllerBase(ILogger logger, Lifetime lifetime, BulbItems bulbItems, IShellLocks shellLocks,
      RiderBulbMenuComponent bulbMenuComponent, IJetActionEditorMarginBehavior actionMarginBehavior, IUiContextModel uiContextModel)
    {
      myLogger = logger;
    }

    protected void AdviseAltEnterModel(Lifetime lifetime, IAltEnterModelAdapter model) =>
      model.AltEnterPopupRequested.WhenTrue(lifetime, _ =>
      {
        myLogger.Verbose("The actions at the caret were asked for");
        model.AltEnterPopup.Value = null;
        model.AltEnterPopupRequested.Value = false;
      });
  }
}
