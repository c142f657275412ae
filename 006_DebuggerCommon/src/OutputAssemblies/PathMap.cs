using System;
using System.Collections.Generic;
using System.Linq;

namespace Debugger.Common.OutputAssemblies
{
  /// <summary>
  /// The source paths that a build mapped (MSBuild's PathMap property, "from=to" pairs separated by
  /// commas): the paths in the symbols are the mapped ones.
  /// </summary>
  public sealed class PathMap
  {
    public static readonly PathMap Empty = new PathMap(Array.Empty<KeyValuePair<string, string>>());

    private PathMap(IReadOnlyList<KeyValuePair<string, string>> entries) => Entries = entries;

    /// <summary>The pairs in the order of the property: from a build path to the path in the symbols.</summary>
    public IReadOnlyList<KeyValuePair<string, string>> Entries { get; }

    /// <summary>The map of the property's value, or null when a pair lacks its "=" or a side.</summary>
    public static PathMap TryParse(string value)
    {
      var entries = new List<KeyValuePair<string, string>>();
      foreach (var pair in value.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Trim()).Where(pair => pair.Length > 0))
      {
        var equals = pair.IndexOf('=');
        if (equals <= 0 || equals == pair.Length - 1) return null;
        entries.Add(new KeyValuePair<string, string>(pair.Substring(0, equals), pair.Substring(equals + 1)));
      }
      return new PathMap(entries);
    }
  }
}
