using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector.Etw
{
  /// <summary>The ETW collector's host as the IDE shows it: whether the host controller sees it running, and starting it.</summary>
  public class EtwPresentationCollectorHost : IPresentationCollectorHost
  {
    private readonly IEtwHostController myHostController;

    public EtwPresentationCollectorHost(IEtwHostController hostController, Lifetime lifetime)
    {
      myHostController = hostController;
      var isRunning = new ViewableProperty<bool>(false);
      hostController.IsHostRunning.Advise(lifetime, value => isRunning.Value = value);
      HostIsRunning = isRunning;
    }

    public IReadonlyProperty<bool> HostIsRunning { get; }

    public void RunEtwHost() => myHostController.RunEtwHost();

    public void ScheduleStatusUpdates() => myHostController.ScheduleStatusUpdates();
  }
}
