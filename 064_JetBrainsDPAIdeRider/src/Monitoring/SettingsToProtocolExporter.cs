/*
 * Keeps two monitoring settings, toolwindow auto-open and showing total memory, in sync in both
 * directions between the solution-bound settings store and the protocol. For each setting, a live
 * settings property flows its value into the matching protocol property. Changes made on the
 * protocol side are written back into the settings store through ExecuteOrQueue on the shell
 * locks.
 */
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.DPA.Ide.Rider.Monitoring.Settings;
using JetBrains.DPA.Protocol.Core;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.DPA.Ide.Rider.Monitoring {
  [UsedImplicitly]
  public class SettingsToProtocolExporter {
    public SettingsToProtocolExporter(ISolution solution, ISettingsStore settingsStore, IShellLocks locks, DpaProtocolSolution dpaProtocolSolution, Lifetime lifetime) {
      var boundSettings = settingsStore.BindToContextLive(lifetime, solution.ToDataContext().ToContextRange());
      // Change notifications from this property are delivered on the primary apartment of the
      // shell locks.
      var toolwindowAutoOpenProperty = boundSettings.GetValueProperty2(lifetime, MonitoringSettings.ToolwindowAutoOpenExpr, ApartmentForNotifications.Primary(locks));
      toolwindowAutoOpenProperty.FlowIntoRd(lifetime, dpaProtocolSolution.ToolwindowAutoOpen);
      // Frontend edits go back into the store via ExecuteOrQueue, keyed by the setting's name, and
      // the stored value then flows out again through the line above.
      dpaProtocolSolution.ToolwindowAutoOpen.Change.Advise(lifetime, value => locks.ExecuteOrQueue(nameof(MonitoringSettings.ToolwindowAutoOpenExpr), () => toolwindowAutoOpenProperty.SetValue(value)));
      var showTotalMemoryProperty = boundSettings.GetValueProperty2(lifetime, MonitoringSettings.ShowTotalMemoryExpr, ApartmentForNotifications.Primary(locks));
      showTotalMemoryProperty.FlowIntoRd(lifetime, dpaProtocolSolution.ShowTotalMemory);
      dpaProtocolSolution.ShowTotalMemory.Change.Advise(lifetime, value => locks.ExecuteOrQueue(nameof(MonitoringSettings.ShowTotalMemoryExpr), () => showTotalMemoryProperty.SetValue(value)));
    }
  }
}
