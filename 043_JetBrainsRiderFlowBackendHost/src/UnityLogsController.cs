using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.Loggers;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionComponent]
  public class UnityLogsController
  {
    public UnityLogsController(LoggerModel loggerModel, Lifetime lifetime, UnityProtocolController protocolController)
    {
      ReactiveEx.WhenTrue(protocolController.UnityConnectionAlive, lifetime, connectionLifetime =>
      {
        var model = protocolController.GetModel<LoggerModel>();
        // Subscribed on the connection lifetime, so each subscription ends when its connection
        // goes away and only the current model receives forwarded messages.
        loggerModel.Message.Advise(connectionLifetime, (entry) => model.Message.Fire(entry));
      });
    }
  }
}
