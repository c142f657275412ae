/*
 * Adapts the protocol solution's snapshot-size limit flag to the collector settings interface by
 * handing out that same read-only property, captured once at construction.
 */
using DPA.Core.DataCollector;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  public class BackendCollectorSettings : ICollectorSettings
  {
    public BackendCollectorSettings(DpaProtocolSolution dpaProtocolSolution)
    {
      LimitSnapshotSize = dpaProtocolSolution.LimitSnapshotSize;
    }

    public IReadonlyProperty<bool> LimitSnapshotSize { get; }
  }
}
