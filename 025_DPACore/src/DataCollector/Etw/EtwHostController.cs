using System;
using DPA.Core.Util;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace DPA.Core.DataCollector.Etw
{
  /// <summary>The status of the ETW collector's host: whether it runs.</summary>
  public interface IEtwHostStatus
  {
    IViewableProperty<bool> IsRunning { get; }
  }

  public class EtwHostStatus : IEtwHostStatus
  {
    public IViewableProperty<bool> IsRunning { get; } = new ViewableProperty<bool>(false);
  }

  /// <summary>
  /// Starts the elevated ETW collector host (EtwCollectorHost) and follows whether it runs. ETW is
  /// Windows' own: elsewhere the host never runs, and starting it fails.
  /// </summary>
  public class EtwHostController : IEtwHostController
  {
    private readonly IEtwHostStatus myStatus;
    private readonly ViewableProperty<IEtwCollectorHost> myHost = new ViewableProperty<IEtwCollectorHost>(null);

    public EtwHostController(IEtwHostStatus status, Lifetime lifetime)
    {
      myStatus = status;
    }

    public IViewableProperty<bool> IsHostRunning => myStatus.IsRunning;

    public IReadonlyProperty<IEtwCollectorHost> Host => myHost;

    public void RunEtwHost()
    {
      if (!PlatformUtil.IsRunningUnderWindows) throw new PlatformNotSupportedException("The ETW collector host runs on Windows only");
      UpdateIsRunning();
    }

    public void UpdateIsRunning() => myStatus.IsRunning.Value = myHost.Value != null;

    public void ScheduleStatusUpdates() => UpdateIsRunning();
  }

  /// <summary>
  /// The collector controller of the ETW mode: the controller of the ETW collector in the host,
  /// once the host runs (never, off Windows).
  /// </summary>
  public class EtwCollectorControllerProvider : ICollectorControllerProvider
  {
    public EtwCollectorControllerProvider(IEtwHostController hostController, Lifetime lifetime)
    {
      var controller = new ViewableProperty<IAsyncCollectorController>(null);
      hostController.Host.Advise(lifetime, host => controller.Value = host == null ? null : new AsyncCollectorController(lifetime, new EtwCollectorController(lifetime, host)));
      CollectorController = controller;
    }

    public IReadonlyProperty<IAsyncCollectorController> CollectorController { get; }
  }
}
