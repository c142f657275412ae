using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Profiler.ProfilingSessions.RecentSnapshots
{
  /// <summary>
  /// A recent snapshot whose properties follow its storage entry and whose size, existence and use
  /// are computed again each time it is refreshed, while its lifetime lasts.
  /// </summary>
  public class LiveRecentSnapshot : RecentSnapshot, ILiveRecentSnapshot
  {
    private readonly LifetimeDefinition myLifetimeDefinition;
    private readonly IDataSignalController myIndexUpdate;

    public LiveRecentSnapshot([NotNull] LifetimeDefinition lifetimeDefinition, [NotNull] Func<IEnumerable<string>> readModules,
      [NotNull] IDataSignalController indexUpdate, [NotNull] IProperty<bool> isInitialized) : base(readModules)
    {
      myLifetimeDefinition = lifetimeDefinition ?? throw new ArgumentNullException(nameof(lifetimeDefinition));
      myIndexUpdate = indexUpdate ?? throw new ArgumentNullException(nameof(indexUpdate));
      IsInitialized = isInitialized ?? throw new ArgumentNullException(nameof(isInitialized));
    }

    /// <summary>True once the snapshot's files were looked at the first time.</summary>
    public IProperty<bool> IsInitialized { get; }

    public void Refresh() => myIndexUpdate.Raise();
  }
}
