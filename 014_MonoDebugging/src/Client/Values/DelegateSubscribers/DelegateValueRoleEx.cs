using JetBrains.Annotations;
using JetBrains.Util.Logging;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.Values.DelegateSubscribers
{
  public static class DelegateValueRoleEx
  {
    /// <summary>Where the delegate's method is written; null when its symbols do not tell. Failures are logged for the delegate role's type.</summary>
    [CanBeNull]
    public static DelegateSourceInfo GetDelegateMethodSymbolsInfo<TValue>([NotNull] this IDelegateValueRole<TValue> role,
      [NotNull] IValueFetchOptions options, [NotNull] IDebuggerSession session) =>
      role.GetDelegateMethodSymbolsInfo(options, session, Logger.GetLogger(role.GetType()));
  }
}
