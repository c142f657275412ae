using DPA.Core.DataCollector;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Rider
{
  /// <summary>The collector's mode the IDE chose (ETW on Windows, EventPipe elsewhere), read each time it is asked.</summary>
  public class RiderCollectorControllerMode : ICollectorControllerMode
  {
    private readonly DpaModel myModel;

    public RiderCollectorControllerMode(DpaModel model) => myModel = model;

    public CollectorControllerMode Mode => myModel.CollectorMode.Value == DpaCollectorMode.Etw ? CollectorControllerMode.Etw : CollectorControllerMode.EventPipe;
  }
}
