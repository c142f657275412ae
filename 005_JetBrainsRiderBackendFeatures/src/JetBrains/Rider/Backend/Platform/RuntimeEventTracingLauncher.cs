/*
 * On .NET Core only, reads the JET_BACKEND_RUNTIME_EVENTS environment variable and, if it names
 * "gc" and/or "jit", builds the matching event consumers and starts one RuntimeEventListener that
 * feeds them all. The listener is disposed with the given lifetime, and each consumer also takes
 * that lifetime, so listening and reporting end together when it terminates.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Product.PerformanceMonitoring;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Platform
{
  class RuntimeEventTracingLauncher {
    public static void Start(Lifetime lifetime) {
      if (!PlatformUtil.IsRunningOnCore) 
        return;
      
      var (gc,jit) = ReadConfig();
      if (!gc && !jit)
        return;

      var consumers = new System.Collections.Generic.List<IRuntimeEventConsumer>();
      if (gc)
      {
        var gcLogger = new GCEventConsumer(new GCLogger(lifetime, Logger.GetLogger<GCLogger>()));
        consumers.Add(gcLogger);
      }

      if (jit)
      {
        var jitLogger = new JitEventConsumer(lifetime);
        consumers.Add(jitLogger);
      }

      // Consumers are added GC first, then JIT, and the listener dispatches each event to them in
      // that order.
      var listener = new RuntimeEventListener(consumers.ToArray());
      // Disposal is registered before listening starts, so the lifetime owns the listener even if
      // StartListening enables nothing.
      lifetime.AddDispose(listener);
      listener.StartListening();
    }

    private static (bool gc, bool jit) ReadConfig() {
      var tokens = System.Environment.GetEnvironmentVariable("JET_BACKEND_RUNTIME_EVENTS")
        ?.SplitByWords() ?? System.Array.Empty<string>();
      var gc = tokens.Contains("gc", System.StringComparer.OrdinalIgnoreCase);
      var jit = tokens.Contains("jit", System.StringComparer.OrdinalIgnoreCase);
      return (gc, jit);
    }
  }
}
