using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Matching;

/// <summary>
/// Represents a unique XAML element path key to identify logical mappings between live visual elements and XML structure.
/// </summary>
public readonly record struct ElementKey(string Value)
{
  /// <summary>
  /// Only the root context uses the empty key, so children of the root get no leading '/'.
  /// </summary>
  public static ElementKey Empty => new("");
  public bool IsEmpty => this == Empty;
  public override string ToString() => Value;
}

/// <summary>
/// Keeps track of traversal status.
/// </summary>
internal class ElementKeyContext(ElementKey key)
{
  private readonly Dictionary<string, int> mySiblingCounters = [];

  public static ElementKeyContext Root => new(ElementKey.Empty);

  public ElementKey Key { get; } = key;

  /// <summary>
  /// Returns how many siblings of this type were seen before and counts this one, so the first
  /// Border is 0 and the next is 1.
  /// </summary>
  public int GetNextIndex(string typeName)
  {
    mySiblingCounters.TryGetValue(typeName, out var index);
    mySiblingCounters[typeName] = index + 1;
    return index;
  }
}

internal class ElementKeyResolver
{
  public static ElementKeyResolver Instance { get; } = new();

  /// <summary>
  /// Generates a deterministic path key like "Parent/Type[x]", or the element name when it has one.
  /// </summary>
  public ElementKeyContext Identify(string? name, string typeName, ElementKeyContext parentContext)
  {
    // A named element's key is just its name, and path indexing starts again under it, so keys
    // stay stable when unnamed siblings move.
    if (!string.IsNullOrEmpty(name))
      return new ElementKeyContext(new ElementKey(name));

    int index = parentContext.GetNextIndex(typeName);
    var tag = $"{typeName}[{index}]";
    // Example: the second unnamed Button under "Grid[0]" becomes "Grid[0]/Button[1]".
    return new ElementKeyContext(new ElementKey(parentContext.Key.IsEmpty ? tag : $"{parentContext.Key}/{tag}"));
  }
}

/// <summary>
/// Maps element keys of the parsed XAML source to the matched live visual objects.
/// </summary>
public class LiveElementIndex : Dictionary<ElementKey, DependencyObject>
{
  /// <summary>
  /// ToDictionary throws if two matched sources map to the same key.
  /// </summary>
  internal LiveElementIndex(IEnumerable<MatchedPair> matches, XamlSourceIndex xamlIndex)
    : base(matches.ToDictionary(m => xamlIndex.GetKey(m.Source), m => m.Live)) { }
}
