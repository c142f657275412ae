/*
 * Ties three monitoring settings, read through a live solution-bound settings view, to the
 * matching properties of the monitoring tool's protocol model. The bindings are set up once in the
 * constructor and last for the component lifetime: start mode, tool window auto-open and
 * performance profiling mode.
 */
using System.Linq.Expressions;
using DPA.Monitoring.Settings;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Services
{
    [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
    public class OptionsExporter
    {
        public OptionsExporter(Lifetime lifetime, ISolution solution, ISettingsStore settingsStore)
        {
            // The same solution data context is used as both ends of the range, matching how
            // MonitoringSettingsService binds its view.
            var wrappedSettingsStore = settingsStore.BindToContextLive(lifetime, ContextRange.Custom(solution.ToDataContext(), solution.ToDataContext()));
            var toolModel = solution.GetProtocolSolution().GetMonitoringToolModel();
            // Each GetValueProperty yields a live property for one setting, and Bind links it to
            // the model field for the given lifetime.
            wrappedSettingsStore.GetValueProperty<MonitoringSettings, MonitoringStartMode>(lifetime, MonitoringSettings.StartModeExpr).Bind(lifetime, toolModel.StartMode);
            wrappedSettingsStore.GetValueProperty<MonitoringSettings, bool>(lifetime, MonitoringSettings.ToolwindowAutoOpenExpr).Bind(lifetime, toolModel.ToolwindowAutoOpen);
            wrappedSettingsStore.GetValueProperty<MonitoringSettings, PerformanceProfilingMode>(lifetime, MonitoringSettings.PerformanceProfilingModeExpr).Bind(lifetime, toolModel.PerformanceProfilingMode);
        }
    }
}
