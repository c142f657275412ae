using System;
using DPA.Core.DataCollector.Etw;
using JetBrains.Collections.Viewable;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  /// <summary>
  /// The ETW collector host as the backend knows it: the elevated host runs beside the IDE on
  /// Windows, which reports whether it runs; the backend neither starts nor polls it.
  /// </summary>
  public class BackendEtwHostController : IEtwHostController
  {
    public IViewableProperty<bool> IsHostRunning { get; } = new ViewableProperty<bool>(false);

    public IReadonlyProperty<IEtwCollectorHost> Host { get; } = new ViewableProperty<IEtwCollectorHost>(null);

    public void RunEtwHost() => throw new PlatformNotSupportedException("The ETW collector host is started by the IDE");

    /// <summary>The state comes from the IDE.</summary>
    public void UpdateIsRunning()
    {
    }

    /// <summary>The IDE reports each change itself.</summary>
    public void ScheduleStatusUpdates()
    {
    }
  }
}
