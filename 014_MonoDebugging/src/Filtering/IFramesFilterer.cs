using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Filtering
{
  /// <summary>Tells which frames of a call stack are not shown (by their index).</summary>
  public interface IFramesFilterer
  {
    [NotNull] IReadOnlyCollection<int> GetFramesToFilterOut([NotNull] ICallStack callStack);
  }
}
