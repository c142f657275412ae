/*
 * Exposes the four Hot Reload settings as live boolean properties for one solution. The
 * constructor binds the settings store to a smart context range built from the solution for the
 * component's lifetime. It then derives one property per HotReloadSettings key from that single
 * binding, so each property follows changes to its key until the lifetime ends.
 */
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.Rider.Backend.Features.HotReload.Settings
{
    [SolutionInstanceComponent]
    public class HotReloadSettingsProvider
    {
        /// <summary>
        /// Assigned once in the constructor; consumers read or subscribe to these properties
        /// instead of querying the store.
        /// </summary>
        public readonly IProperty<bool> DebugHotReloadEnabled;
        public readonly IProperty<bool> RuntimeHotReloadEnabled;
        public readonly IProperty<bool> ApplyChangesOnDebugAction;
        public readonly IProperty<bool> XamarinFormsHotReloadEnabled;

        public HotReloadSettingsProvider(Lifetime lifetime, ISolution solution, ISettingsStore settingsStore)
        {
            // All four properties below read through this one live binding, which stays active for
            // as long as the passed lifetime.
            var activeSolutionContext = settingsStore.BindToContextLive(lifetime, ContextRange.Smart(solution.ToDataContext()));
            
            this.DebugHotReloadEnabled =
                activeSolutionContext.GetValueProperty(lifetime, (HotReloadSettings s) => s.DebugHotReloadEnabled);

            this.RuntimeHotReloadEnabled =
                activeSolutionContext.GetValueProperty(lifetime, (HotReloadSettings s) => s.RuntimeHotReloadEnabled);
            
            this.ApplyChangesOnDebugAction =
                activeSolutionContext.GetValueProperty(lifetime, (HotReloadSettings s) => s.ApplyChangesOnDebugAction);
            
            this.XamarinFormsHotReloadEnabled =
                activeSolutionContext.GetValueProperty(lifetime, (HotReloadSettings s) => s.XamarinFormsHotReloadEnabled);
        }
    }
}
