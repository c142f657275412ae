/*
 * Starts the ETW host whenever the model's RunEtwService signal fires, with delivery routed
 * through the scope runner's main-thread signal and bound to the lifetime.
 */
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using global::DPA.Core.Assembler;
using global::DPA.Core.DataCollector;

namespace JetBrains.DPA.Ide.Rider
{
    public class RiderEtwHostRunner
    {
        public RiderEtwHostRunner([NotNull] IScopeRunner scopeRunner, DpaModel model, ICollectorStatus collectorStatus, Lifetime lifetime)
        {
            scopeRunner.GetMainThreadSignal(model.RunEtwService).Advise(lifetime, _ => collectorStatus.RunEtwHost());
        }
    }
}
