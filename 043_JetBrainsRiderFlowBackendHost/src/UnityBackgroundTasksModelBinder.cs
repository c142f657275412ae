/*
 * Keeps a background-tasks model made on a protocol while its binding lifetime lasts, and hands it
 * out as any type it can be cast to.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rider.Model.BackgroundTask;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionComponent]
  public class UnityBackgroundTasksModelBinder : IRiderFlowModelBinder
  {
    private BackgroundTasksModel myModel;

    public T GetModel<T>() where T : class
    {
      return myModel as T;
    }

    public void Bind(Lifetime lifetime, IProtocol protocol)
    {
      myModel = new BackgroundTasksModel(lifetime, protocol);
      // Once the lifetime ends, GetModel returns null until Bind runs again.
      lifetime.OnTermination(() => { myModel = null; });
    }
  }
}
