/*
 * Creates a NotificationsModel on the protocol given to Bind and clears it when that lifetime
 * ends. GetModel returns it only when T matches, and null otherwise.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rider.Model.Notifications;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionComponent]
  public class UnityNotificationsModelBinder : IRiderFlowModelBinder
  {
    private NotificationsModel myModel;

    public T GetModel<T>() where T : class
    {
      return myModel as T;
    }

    public void Bind(Lifetime lifetime, IProtocol protocol)
    {
      myModel = new NotificationsModel(lifetime, protocol);
      lifetime.OnTermination(() => { myModel = null; });
    }
  }
}
