/*
 * Contract reporting product availability, enabled state and start mode as read-only observable
 * properties. Callers change the start mode through SetStartMode, because StartMode itself cannot
 * be set.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
    public interface IIsIdeMonitoringEnabledComponent
    {
        IReadonlyProperty<bool> IsProductAvailable { get; }
        
        IReadonlyProperty<bool> IsEnabled { get; }
        
        IReadonlyProperty<MonitoringStartMode> StartMode { get; }

        void SetStartMode(MonitoringStartMode startMode);
    }
}
