using DPA.Core.Session;
using JetBrains.Collections.Viewable;

namespace DPA.Core.Processing;

/// <summary>
/// Provides read-only access to active profiling sessions and their subscription information.
/// </summary>
public interface IActiveSessionsFacade
{   
  /// <summary>
  /// Collection of all currently active profiling sessions.
  /// </summary>
  JetBrains.DataFlow.IReadonlyCollectionEvents<ISession> Sessions { get; }

  /// <summary>
  /// Property indicating the number of active subscriptions for session data.
  /// </summary>
  IReadonlyProperty<int> ActiveSubscriptionsCount { get; }
}
