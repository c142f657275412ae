using System;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.dotTrace.SdkDaemon.Components
{
  /// <summary>
  /// Idle-eviction driver for the daemon's <see cref="SnapshotCache"/>.
  /// Once attached, a periodic poll (every <see cref="PollInterval"/>) evicts
  /// any snapshot whose <c>LastUsedAt</c> is older than <see cref="IdleTimeout"/>
  /// ago, and terminates the daemon once eviction has emptied the cache.
  /// </summary>
  internal sealed class IdleShutdownService
  {
    /// <summary>
    /// Applies whenever the launch argument is missing, zero or negative.
    /// </summary>
    public const int DefaultIdleSeconds = 300;
    // Poll once every 30s. We want a periodic tick rather than evicting in
    // the request path because request-path eviction would add latency to
    // live RD calls.
    private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Resolve a (possibly null / non-positive) idle-timeout (in seconds) the
    /// plugin wrote as a launch arg into a TimeSpan, falling back to
    /// <see cref="DefaultIdleSeconds"/> when unspecified.
    /// </summary>
    public static TimeSpan ResolveIdleTimeout(int? idleSecondsArg)
      => idleSecondsArg is { } sec && sec > 0
        ? TimeSpan.FromSeconds(sec)
        : TimeSpan.FromSeconds(DefaultIdleSeconds);

    /// <summary>
    /// Launch the periodic-poll task for one daemon's cache. The task captures
    /// <paramref name="daemonLifetime"/> so process exit cancels it cleanly.
    /// </summary>
    public static void Start(Lifetime daemonLifetime, LifetimeDefinition daemonLifetimeDef, SnapshotCache cache, TimeSpan idleTimeout, ILogger logger)
    {
      logger.Info($"Idle shutdown timer started: cache will be polled every {PollInterval.TotalSeconds:F0}s, snapshots evicted after {idleTimeout.TotalSeconds:F0}s of inactivity");

      // The cache starts empty, so without this flag a daemon with no snapshot loaded yet could be
      // judged idle.
      bool hadEntries = false;

      _ = System.Threading.Tasks.Task.Run(async () =>
      {
        try
        {
          while (daemonLifetime.IsAlive)
          {
            // Polling cancels cleanly when the daemon's lifetime ends.
            await System.Threading.Tasks.Task.Delay(PollInterval, daemonLifetime).ConfigureAwait(false);
            // Checked again after the delay, since the lifetime can end while the delay is
            // completing.
            if (!daemonLifetime.IsAlive)
              return;

            // Track whether any snapshot has ever been present in the cache.
            if (cache.Count > 0)
              hadEntries = true;

            // A snapshot last used before the cutoff is evicted. With a 300s timeout and a 30s
            // poll, one can stay up to about 330s after its last use.
            DateTime cutoff = DateTime.UtcNow - idleTimeout;
            // Shutdown needs at least one eviction in this tick, so a cache already emptied some
            // other way does not end the daemon here.
            int evicted = cache.EvictIdle(cutoff);
            // Only declare the daemon idle once the cache is BOTH empty AND
            // had been non-empty at some point.
            if (evicted > 0 && cache.Count == 0 && hadEntries)
            {
              logger.Info("Snapshot cache is empty after idle eviction — shutting down daemon");
              // Terminating the daemon lifetime ends the process through the host; the loop
              // returns so it does not poll a dead lifetime.
              daemonLifetimeDef.Terminate();
              return;
            }
          }
        }
        catch (OperationCanceledException)
        {
          // The daemon's lifetime ended — nothing to log.
        }
        catch (Exception e)
        {
          // After any other error the loop stops for good, and idle eviction no longer runs for
          // the rest of the process.
          logger.Error(e, "IdleShutdownService poll loop failed");
        }
      });
    }
  }
}
