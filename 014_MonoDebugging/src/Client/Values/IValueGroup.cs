using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.Values
{
  /// <summary>A node of the value views that only groups other entities (it has no value of its own).</summary>
  public interface IValueGroup : IValueEntity
  {
    /// <summary>Whether the group is shown above the other entities of its level.</summary>
    bool IsTop { get; }

    [NotNull] IEnumerable<IValueEntity> GetChildren([NotNull] IPresentationOptions options, CancellationToken token = default);
  }
}
