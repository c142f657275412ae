/*
 * Holds a fixed list of value entities under a name and hands the same list back on every request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.Values
{
  /// <summary>A named group of entities known up front.</summary>
  public sealed class SimpleEntityGroup : IValueGroup
  {
    private readonly IReadOnlyList<IValueEntity> myChildren;

    public SimpleEntityGroup([NotNull] string name, [NotNull] IEnumerable<IValueEntity> children, bool isTop = false)
    {
      SimpleName = name;
      // The sequence is copied once, so later changes to the source are not seen.
      myChildren = children.ToList();
      IsTop = isTop;
    }

    public string SimpleName { get; }

    public bool IsTop { get; }

    /// <summary>
    /// The options and the token are ignored.
    /// </summary>
    public IEnumerable<IValueEntity> GetChildren(IPresentationOptions options, CancellationToken token = default) => myChildren;

    /// <summary>
    /// Shows the name and the count, for example "Locals (3)" for three children.
    /// </summary>
    public override string ToString() => $"{SimpleName} ({myChildren.Count})";
  }
}
