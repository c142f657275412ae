/*
 * Supplies output assembly information asynchronously, with an optional timeout, and exposes a
 * cached copy that may be null.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace Mono.Debugging.ExternalProviders
{
  public interface IOutputAssembliesProvider
  {
    [CanBeNull] IOutputAssembliesInfo CachedOutputAssembliesInfo { get; }

    Task<IOutputAssembliesInfo> GetOutputAssemblies();

    Task<IOutputAssembliesInfo> GetOutputAssemblies(TimeSpan timeout);
  }
}
