// Stand-in for the vendor platform's JetPackageIdentity: the id and version of a NuGet package,
// written "Id.Version".
using System;
using System.Collections.Generic;
using NuGet.Versioning;

namespace JetBrains.Util.Storage.Packages
{
  public sealed class JetPackageIdentity : IEquatable<JetPackageIdentity>, IComparable<JetPackageIdentity>
  {
    public JetPackageIdentity(string id, NuGetVersion version)
    {
      Id = id;
      Version = version;
    }

    public string Id { get; }
    public NuGetVersion Version { get; }

    /// <summary>The identity written as "Id.Version", where the version starts at the first dot followed by a digit.</summary>
    public static JetPackageIdentity Parse(string text)
    {
      for (var i = 0; i < text.Length - 1; i++)
        if (text[i] == '.' && char.IsDigit(text[i + 1]) && NuGetVersion.TryParse(text.Substring(i + 1), out var version))
          return new JetPackageIdentity(text.Substring(0, i), version);
      throw new FormatException($"Not a package identity: {text}");
    }

    public bool Equals(JetPackageIdentity other) =>
      other is not null && string.Equals(Id, other.Id, StringComparison.OrdinalIgnoreCase) && Equals(Version, other.Version);

    public override bool Equals(object obj) => Equals(obj as JetPackageIdentity);
    public override int GetHashCode() => HashCode.Combine(StringComparer.OrdinalIgnoreCase.GetHashCode(Id), Version);

    public int CompareTo(JetPackageIdentity other)
    {
      var byId = string.Compare(Id, other?.Id, StringComparison.OrdinalIgnoreCase);
      return byId != 0 ? byId : Comparer<NuGetVersion>.Default.Compare(Version, other?.Version);
    }

    public override string ToString() => Id + "." + Version;
  }
}
