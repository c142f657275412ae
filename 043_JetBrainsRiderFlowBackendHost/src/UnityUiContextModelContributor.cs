/*
 * Publishes the connection's UiContextModel into the shell-level UnityUiContextModel for as long
 * as each connection lives.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model.UiContext;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UnityUiContextModelContributor
    {
        public UnityUiContextModelContributor(Lifetime lifetime, UnityUiContextModel contextModel,
            UnityProtocolController protocolController)
        {
            protocolController.UnityConnectionAlive.WhenTrue(lifetime, lf =>
            {
                // Bracket sets the model when the connection opens and sets it back to null when
                // that connection's lifetime ends, so a stale model is never left behind.
                lf.Bracket(() =>
                    {
                        var uiContextModel = protocolController.GetModel<UiContextModel>();
                        contextModel.ProtocolUiContextModel.Set(uiContextModel);
                    },
                    () => { contextModel.ProtocolUiContextModel.Set((UiContextModel) null); });
            });
        }
    }
}
