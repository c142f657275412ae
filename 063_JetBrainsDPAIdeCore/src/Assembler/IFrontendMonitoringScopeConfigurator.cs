/*
 * Contract for configuring a FrontendMonitoringScope, with a Lifetime passed along with it.
 */
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Ide.Core.Assembler
{
    public interface IFrontendMonitoringScopeConfigurator
    {
        void SetupFrontendMonitoringScope(FrontendMonitoringScope scope, Lifetime lifetime);
    }
}
