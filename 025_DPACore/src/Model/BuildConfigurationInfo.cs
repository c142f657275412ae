using System;

namespace DPA.Core.Model
{
  /// <summary>
  /// The identity of a solution's build configuration and platform, as its uid.
  /// </summary>
  public readonly struct BuildConfigurationId : IEquatable<BuildConfigurationId>
  {
    public readonly string Uid;

    public BuildConfigurationId(string uid) => Uid = uid;

    public bool Equals(BuildConfigurationId other) => string.Equals(Uid, other.Uid, StringComparison.Ordinal);
    public override bool Equals(object obj) => obj is BuildConfigurationId other && Equals(other);
    public override int GetHashCode() => Uid?.GetHashCode() ?? 0;
    public override string ToString() => Uid ?? "<none>";
  }

  /// <summary>
  /// The build configuration a process was built with: each gets a processing scope of its own.
  /// Two infos are the same configuration when their identities are; the name is for display.
  /// </summary>
  public struct BuildConfigurationInfo : IEquatable<BuildConfigurationInfo>
  {
    public BuildConfigurationId Identity { get; set; }
    public string Name { get; set; }

    public bool Equals(BuildConfigurationInfo other) => Identity.Equals(other.Identity);
    public override bool Equals(object obj) => obj is BuildConfigurationInfo other && Equals(other);
    public override int GetHashCode() => Identity.GetHashCode();
    public override string ToString() => $"{Name} ({Identity})";
  }
}
