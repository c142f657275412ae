/*
 * Connects ETW host requests and state between the frontend model, the backend protocol model and
 * the collector host, and lets core code ask the frontend to install the ETW service. A run
 * request from either model starts the host. When the frontend reports that the service is
 * installed, the host schedules status updates. The host's running flag is copied back into the
 * backend model.
 */
using DPA.Core;
using DPA.Core.DataCollector;
using JetBrains.Annotations;
using JetBrains.Application.Environment;
using JetBrains.Application.Parts;
using JetBrains.Core;
using JetBrains.DPA.Protocol.Core;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Rider.Model;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Help;
using JetBrains.DPA.Ide.Core;
using JetBrains.Util.Extension;

namespace JetBrains.DPA.Ide.Rider.ControllerScope
{
  [UsedImplicitly]
  public class RiderCollectorHostRunner
  {
    /// <summary>
    /// All four subscriptions are tied to the given lifetime and stop when it ends.
    /// </summary>
    public RiderCollectorHostRunner(DpaModel frontendModel, IDpaProtocolRoot backendModel, HelpSystem helpSystem, IPresentationCollectorHost presentationCollectorHost, Lifetime lifetime)
    {
      frontendModel.RunEtwService.Advise(lifetime, _ =>
      {
        presentationCollectorHost.RunEtwHost();
      });
      backendModel.RunEtwService.Advise(lifetime, _ =>
      {
        presentationCollectorHost.RunEtwHost();
      });
      frontendModel.EtwServiceInstalled.Advise(lifetime, _ =>
      {
        presentationCollectorHost.ScheduleStatusUpdates();
      });
      presentationCollectorHost.HostIsRunning.Advise(lifetime, isRunning =>
      {
        // Every change of the host's running state is copied to the backend, so the backend value
        // follows the host and holds no state of its own.
        backendModel.EtwHostIsRunning.Value = isRunning;
      });
    }
  }

  public class RiderEtwHostInstaller : IEtwHostInstaller
  {
    private DpaModel myModel;
    public RiderEtwHostInstaller(DpaModel model)
    {
      myModel = model;
    }

    /// <summary>
    /// This only fires the frontend request and does not wait. Completion comes back through
    /// EtwServiceInstalled, which RiderCollectorHostRunner turns into status updates.
    /// </summary>
    public void Install()
    {
      myModel.InstallEtwService.Fire(Unit.Instance);
    }
  }
}
