/*
 * Holds the LoggerModel created on the protocol passed to Bind. GetModel returns it when T
 * matches, and null before binding, after the lifetime ends, or for any other type.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rider.Model.Loggers;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionComponent]
  public class UnityLoggerModelBinder : IRiderFlowModelBinder
  {
    private LoggerModel myModel;

    public T GetModel<T>() where T : class
    {
      return myModel as T;
    }

    public void Bind(Lifetime lifetime, IProtocol protocol)
    {
      myModel = new LoggerModel(lifetime, protocol);
      lifetime.OnTermination(() => { myModel = null; });
    }
  }
}
