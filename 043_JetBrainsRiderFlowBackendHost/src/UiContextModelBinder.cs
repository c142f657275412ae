/*
 * Creates the UI context model for a protocol connection and exposes it through GetModel. GetModel
 * returns null after the binding lifetime ends, before Bind is called, or when T does not match
 * the model type.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.Rider.Model.UiContext;
using JetBrains.Rd;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UiContextModelBinder : IRiderFlowModelBinder
    {
        private UiContextModel myModel;
        public T GetModel<T>() where T : class => myModel as T;

        public void Bind(Lifetime lifetime, IProtocol protocol)
        {
            myModel = new UiContextModel(lifetime, protocol);
            lifetime.OnTermination(() => myModel = null);
        }
    }
}
