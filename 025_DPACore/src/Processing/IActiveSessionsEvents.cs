using DPA.Core.Session;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;

namespace DPA.Core.Processing;

/// <summary>
/// Provides access to events and properties that track active profiling sessions.
/// </summary>
public interface IActiveSessionsEvents
{   
  /// <summary>
  /// Collection of all active profiling sessions.
  /// </summary>
  ICollectionEvents<ISession> Sessions { get; }

  /// <summary>
  /// Property indicating the number of active subscriptions for session data.
  /// </summary>
  IViewableProperty<int> ActiveSubscriptionsCount { get; }
}
