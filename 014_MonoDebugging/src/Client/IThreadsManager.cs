/*
 * Gives access to the debuggee's threads: all of them, the active one, and lookup by id.
 */
using System.Collections.Generic;
using Mono.Debugging.Client.Threads;
using JetBrains.Annotations;

namespace Mono.Debugging.Client
{
  public interface IThreadsManager
  {
    [CanBeNull] IThread GetThreadById(long id);

    [CanBeNull] IThread ActiveThread { get; }

    [NotNull] IReadOnlyList<IThread> Threads { get; }
  }
}
