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
      ReactiveEx.WhenTrue(protocolController.UnityConnectionAlive, lifetime, _ =>
      {
        var model = protocolController.GetModel<LoggerModel>();
        // Subscribed on the component lifetime, not the connection one, so each reconnection adds
        // another subscription while earlier ones keep forwarding to their own model.
        loggerModel.Message.Advise(lifetime, (entry) => model.Message.Fire(entry));
      });
    }
  }
}
