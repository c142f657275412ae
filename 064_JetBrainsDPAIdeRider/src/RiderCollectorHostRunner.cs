/*
 * Wires the protocol model's ETW signals to the presentation collector host for the given
 * lifetime. A run request starts the host, and an installed notice schedules status updates. A
 * help request opens the product help topic, and the host's running state is copied into the
 * model's EtwHostIsRunning value.
 */
using DPA.Core.DataCollector;
using JetBrains.Application.Help;
using JetBrains.Application.UI.Help;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using Unit = JetBrains.Core.Unit;

namespace JetBrains.DPA.Ide.Rider
{
  public class RiderCollectorHostRunner
  {
    public RiderCollectorHostRunner(DpaModel model, HelpSystem helpSystem, IPresentationCollectorHost presentationCollectorHost,
      Lifetime lifetime)
    {
      model.RunEtwService.Advise(lifetime, _ =>
      {
        presentationCollectorHost.RunEtwHost();
      });
      

      model.EtwServiceInstalled.Advise(lifetime, _ =>
      {
        presentationCollectorHost.ScheduleStatusUpdates();
      });

      model.ShowEtwHelp.Advise(lifetime, (Unit _) =>
      {
        helpSystem.ShowProductHelp("Dynamic_Program_Analysis", "");
      });

      presentationCollectorHost.HostIsRunning.Advise(lifetime, isRunning =>
      {
        model.EtwHostIsRunning.Value = isRunning;
      });
    }
  }
}
