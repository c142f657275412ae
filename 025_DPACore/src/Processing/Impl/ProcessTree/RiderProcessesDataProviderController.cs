/*
 * Starts and stops process data collection depending on whether any regular or stub session
 * exists. Each session collection becomes a not-empty flag, and the two flags are OR-combined into
 * one. When that flag turns true, the provider's RequestProcessing gets a fresh request lifetime;
 * when it turns false, that lifetime is terminated. All subscriptions last as long as the
 * constructor's lifetime.
 */
using System;
using DPA.Core.Session;
using DPA.Core.Util;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Special;

namespace DPA.Core.Processing.Impl.ProcessTree
{
  /// <summary>
  /// Listens to <see cref="ISessionsControllerEvents"/>
  /// and triggers data collection process start and stop
  /// </summary>
  [UsedImplicitly]
  public class RiderProcessesDataProviderController
  {
    public RiderProcessesDataProviderController(
      [NotNull] IProcessesDataProvider processesDataProvider,
      [NotNull] ISessionsControllerEvents sessionsControllerEvents,
      Lifetime lifetime)
    {
      if (processesDataProvider == null)
        throw new ArgumentNullException("processesDataProvider");
      if (sessionsControllerEvents == null)
        throw new ArgumentNullException("sessionsControllerEvents");

      // Holds at most one request lifetime at a time; Next ends the previous one before opening
      // another.
      var requestLifetimes = new SequentialLifetimes(lifetime);

      var mergedHasSessions = sessionsControllerEvents.Sessions.CreateIsNotEmpty(lifetime)
        .CombineCustom(sessionsControllerEvents.StubSessions.CreateIsNotEmpty(lifetime),
          "Has any session", (b1, b2) => b1 || b2);

      mergedHasSessions.Change.Advise(lifetime, hasSessions =>
      {
        // A change notification without a new value is ignored.
        if (!hasSessions.HasNew) return;
        if (hasSessions.New)
        {
          // A request is made only when none is active, so a repeated true value does not open a
          // second one.
          if (requestLifetimes.IsCurrentTerminated)
          {
            processesDataProvider
              .RequestProcessing(
                requestLifetimes.Next()
                  .With(lt => { lt.Id = "RiderProcessesDataProviderController"; }));
          }
        }
        else
          requestLifetimes.TerminateCurrent();
      });
    }
  }
}
