/*
 * Keeps the last part of a path so that documents can be matched by file name, ignoring case,
 * whatever separators the path uses.
 */
using System;
using JetBrains.Annotations;

namespace Debugger.Common.PathResolution
{
  /// <summary>The file name of a path (after its last separator, '/' or '\'), compared without case.</summary>
  public readonly struct ShortName : IEquatable<ShortName>
  {
    private ShortName(string value) => Name = value;

    [NotNull] public string Name { get; }

    /// <summary>
    /// With no separator, LastIndexOfAny gives -1 and the whole path is kept; C:\src\a.cs gives
    /// a.cs, and a path ending in a separator gives an empty name.
    /// </summary>
    public static ShortName Create([NotNull] string path) => new(path.Substring(path.LastIndexOfAny(['/', '\\']) + 1));

    public bool Equals(ShortName other) => string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    public override bool Equals(object obj) => obj is ShortName other && Equals(other);
    /// <summary>
    /// A default instance has a null Name, which hashes as an empty name.
    /// </summary>
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Name ?? "");
    public override string ToString() => Name;
  }
}
