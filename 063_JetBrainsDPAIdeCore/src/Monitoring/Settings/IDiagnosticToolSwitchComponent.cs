/*
 * Exposes a settable, observable boolean for whether the diagnostic tool is enabled.
 */
using JetBrains.Collections.Viewable;

namespace JetBrains.DPA.Ide.Core.Monitoring.Settings
{
    public interface IDiagnosticToolSwitchComponent
    {
        IViewableProperty<bool> IsDiagnosticToolEnabled { get; }
    }
}
