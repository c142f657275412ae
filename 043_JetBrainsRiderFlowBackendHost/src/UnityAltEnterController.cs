/*
 * Alt-enter controller for Unity solution clients that reuses the base controller's bulb and popup
 * handling and attaches it to the Unity protocol model each time the connection becomes alive.
 */
using JetBrains.RdBackend.Common.Features.Intentions;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.Application.Threading;
using JetBrains.MelbeTra.Intentions.Bulbs;
using JetBrains.TextControl.JetActionMargin;
using JetBrains.Util;
using JetBrains.Lifetimes;
using JetBrains.IDE.PerClientComponents;
using JetBrains.Application.platform.temp;
using JetBrains.Rider.Model;
using JetBrains.Collections.Viewable;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionPerClientComponent(ClientKind.UnitySolution)]
    public class UnityAltEnterController : AltEnterControllerBase
    {
        public UnityAltEnterController(ILogger logger,
            Lifetime lifetime,
            BulbItems bulbItems,
            IShellLocks shellLocks,
            RiderBulbMenuComponent bulbMenuComponent,
            IJetActionEditorMarginBehavior actionMarginBehavior,
            IUiContextModel uiContextModel,
            UnityProtocolController protocolController)
            : base(logger, lifetime, bulbItems, shellLocks, bulbMenuComponent, actionMarginBehavior, uiContextModel)
        {
            // WhenTrue runs the callback for each period in which the flag is true, with a
            // lifetime that ends when the flag turns false. Each reconnect therefore builds a
            // fresh adapter from that session's model, and the previous advice ends with the old
            // lifetime.
            protocolController.UnityConnectionAlive.WhenTrue(lifetime, connectionLifetime =>
            {
                var modelAdapter =
                    new UnityAltEnterModelAdapter(protocolController.GetModel<UnitySolutionModel>()
                        .RiderFlowModel.Value.AltEnterModel);
                AdviseAltEnterModel(connectionLifetime, modelAdapter);
            });
        }
    }
}
