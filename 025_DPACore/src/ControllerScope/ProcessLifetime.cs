/*
 * Pairs a profiled process's lifetime with an observable process id. Two constructors take an
 * existing lifetime and start info. The third defines a child of the parent lifetime that ends on
 * the first not-started, terminated or will-terminate signal, and it fills in an unknown id later
 * from the start notification.
 */
using DPA.Core.DataCollector.Dal;
using DPA.Core.Processing.Impl.ProcessTree;
using JetBrains.DataFlow;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.ControllerScope;

public class ProcessLifetime
{
  // The Profiled process.
  public Lifetime Lifetime { get; }

  public IProperty<int?> ProcessId { get; } = new Property<int?>($"{nameof(ProcessId)}");

  public ProcessLifetime(Lifetime processLifetime, ProcessStartInfo startInfo)
  {
    ProcessId.Value = startInfo.ProcessId;
    Lifetime = processLifetime;
  }

  public ProcessLifetime(MonitoringProcessInfo info)
    : this(info.Lifetime, info.ProcessStartInfo)
  {
  }

  public ProcessLifetime(Lifetime parentLifetime, int? processId, IProcessListenerEvents processListenerEvents)
  {
    var processLifetimeDefinition = Lifetime.Define(parentLifetime, nameof(ProcessLifetime));

    // Subscriptions use the intersection of the parent and process lifetimes, so once the first of
    // these signals disposes the definition, the remaining handlers are dropped.
    processListenerEvents.ProcessNotStarted.Advise(
      parentLifetime.Intersect(processLifetimeDefinition.Lifetime),
      _ => { processLifetimeDefinition.Dispose(); });

    processListenerEvents.ProcessTerminated.Advise(
      parentLifetime.Intersect(processLifetimeDefinition.Lifetime),
      _ => { processLifetimeDefinition.Dispose(); });

    processListenerEvents.ProcessWillTerminate.Advise(
      parentLifetime.Intersect(processLifetimeDefinition.Lifetime),
      _ => { processLifetimeDefinition.Dispose(); });

    Lifetime = processLifetimeDefinition.Lifetime;

    ProcessId.Value = processId;
    if (!processId.HasValue)
    {
      // This handler is bound to the parent lifetime rather than the process one, so the id can
      // still be set after the process lifetime has ended.
      processListenerEvents.StartNotified.Advise(parentLifetime, x => { ProcessId.Value = x.myProcessId; });
    }
  }
}
