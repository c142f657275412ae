/*
 * Turns a null thread lookup into an InvalidOperationException whose message names the requested
 * id.
 */
using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Threads
{
  public static class ThreadsManagerEx
  {
    [NotNull]
    public static IThread GetThreadByIdOrThrow([NotNull] this IThreadsManager manager, long id) =>
      manager.GetThreadById(id) ?? throw new InvalidOperationException($"There is no thread with id {id}");
  }
}
