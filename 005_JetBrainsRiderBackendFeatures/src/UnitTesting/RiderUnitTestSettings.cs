/*
 * Exposes three unit testing settings as live properties bound to the solution's settings context,
 * so readers see changes without reloading.
 */
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.UnitTestFramework.Settings;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
    [SolutionComponent]
    public class RiderUnitTestSettings
    {
        public RiderUnitTestSettings(Lifetime lifetime, ISolution solution, ISettingsStore settingsStore)
        {
            // The binding and every property derived from it live for the passed lifetime; the
            // smart range over the solution's data context lets solution-level values take part in
            // resolution.
            var contextBoundSettingsStoreLive = settingsStore.BindToContextLive(lifetime, ContextRange.Smart(solution.ToDataContext()));

            // The line limit comes from the session defaults settings key, while the next two come
            // from the general unit testing key.
            OutputLineNumberLimit = contextBoundSettingsStoreLive.GetValueProperty(lifetime, (UnitTestSessionDefaultSettings uts) => uts.OutputLineNumberLimit);
            WrapLongLinesInUnitTestSessionOutput = contextBoundSettingsStoreLive.GetValueProperty(lifetime, (UnitTestingSettings uts) => uts.WrapLongLinesInUnitTestSessionOutput);
            ShowNotificationOnFinish = contextBoundSettingsStoreLive.GetValueProperty(lifetime, (UnitTestingSettings uts) => uts.ShowNotificationOnFinish);
        }

        [NotNull]
        public IProperty<int> OutputLineNumberLimit { get; }

        [NotNull]
        public IProperty<bool> WrapLongLinesInUnitTestSessionOutput { get; }

        [NotNull]
        public IProperty<bool> ShowNotificationOnFinish { get; }
    }
}
