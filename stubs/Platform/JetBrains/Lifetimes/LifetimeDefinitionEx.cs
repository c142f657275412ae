// Stand-in for the vendor platform's check that a lifetime ends before its process does: a
// lifetime still alive when the process exits is logged.
using System;
using JetBrains.Diagnostics;

namespace JetBrains.Lifetimes
{
  public static class LifetimeDefinitionEx
  {
    public static void EnsureEverTerminated_FreeThreaded(this LifetimeDefinition definition, string comment, bool assertOnExit)
    {
      AppDomain.CurrentDomain.ProcessExit += (_, _) =>
      {
        if (definition.Lifetime.IsAlive)
          Log.GetLog(typeof(LifetimeDefinitionEx)).Warn($"Lifetime '{comment}' was not terminated before the process exited");
      };
    }
  }
}
