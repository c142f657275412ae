using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Values.DelegateSubscribers;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>A delegate object, whatever the runtime's values are.</summary>
  public interface IDelegateValueRole : IObjectValueRole
  {
  }

  public interface IDelegateValueRole<TValue> : IDelegateValueRole, IObjectValueRole<TValue>
  {
    /// <summary>How many methods the delegate calls: 1 for a plain delegate, more for a multicast one.</summary>
    int GetBoundedDelegatesCount([NotNull] IValueFetchOptions options);

    /// <summary>The single delegates a multicast delegate calls, in order.</summary>
    [NotNull] IEnumerable<IDelegateValueRole<TValue>> GetBoundedDelegates([NotNull] IValueFetchOptions options);

    /// <summary>The object the method is called on; null for a static method.</summary>
    [CanBeNull] IObjectValueRole<TValue> GetTarget([NotNull] IValueFetchOptions options);

    [CanBeNull] IMetadataMethodLite GetMethodPropertyAsMetadata([NotNull] IValueFetchOptions options);

    /// <summary>Where the delegate's method is written, read from its module's symbols; null when they do not tell.</summary>
    [CanBeNull] DelegateSourceInfo GetDelegateMethodSymbolsInfo([NotNull] IValueFetchOptions options, [NotNull] IDebuggerSession session, [NotNull] ILogger logger);
  }
}
