using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Threads
{
  public interface IThreadsManager
  {
    [CanBeNull] IThread GetThreadById(long id);

    [CanBeNull] IThread ActiveThread { get; }

    [NotNull] IReadOnlyList<IThread> Threads { get; }
  }
}
