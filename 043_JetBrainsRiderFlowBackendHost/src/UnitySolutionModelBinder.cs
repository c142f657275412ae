/*
 * Defines the contract the protocol controller uses to bind models to a connection. It also
 * provides a binder that creates the solution model for each connection and raises
 * UnityConnectionAlive once the remote side publishes its API.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rider.Model;

namespace JetBrains.RiderFlow.BackendHost
{
    public interface IRiderFlowModelBinder
    {
        T GetModel<T>() where T : class;
        void Bind(Lifetime lifetime, IProtocol protocol);
    }

    [SolutionComponent]
    public class UnitySolutionModelBinder : IRiderFlowModelBinder
    {
        private UnitySolutionModel myModel;
        /// <summary>
        /// True only from the moment the remote API arrives until the connection lifetime that
        /// created the model ends.
        /// </summary>
        public readonly IViewableProperty<bool> UnityConnectionAlive = new ViewableProperty<bool>();
        public T GetModel<T>() where T : class
        {
            return myModel as T;
        }

        public void Bind(Lifetime lifetime, IProtocol protocol)
        {
            myModel = new UnitySolutionModel(lifetime, protocol);
            myModel.RiderFlowModel.AdviseNotNull(lifetime, UnitySolutionOpened);
            // On disconnect the flag drops and the model is cleared, so GetModel returns null
            // until the next Bind.
            lifetime.OnTermination(()=>
            {
                UnityConnectionAlive.Value = false;
                myModel = null;
            });
        }

        private void UnitySolutionOpened(RiderFlowApi a)
        {
            UnityConnectionAlive.Value = true;
        }
    }
}
