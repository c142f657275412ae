// Stand-in for the vendor platform's Version2: a version of up to four parts, which converts to the
// framework's Version.
using System;

namespace JetBrains.Util
{
  public sealed class Version2 : IComparable<Version2>
  {
    private readonly Version myVersion;

    /// <summary>The version 0.0.</summary>
    public Version2() : this(0, 0) { }

    public Version2(int major, int minor) { myVersion = new Version(major, minor); }
    public Version2(Version version) { myVersion = version; }

    public static implicit operator Version2(Version version) => version == null ? null : new Version2(version);
    public Version2(uint major, uint minor) : this((int)major, (int)minor) { }

    public int Major => myVersion.Major;
    public int Minor => myVersion.Minor;

    public int CompareTo(Version2 other) => myVersion.CompareTo(other?.myVersion);
    public static implicit operator Version(Version2 version) => version?.myVersion;
    public static bool operator <(Version2 left, Version2 right) => left.CompareTo(right) < 0;
    public static bool operator >(Version2 left, Version2 right) => left.CompareTo(right) > 0;
    public override string ToString() => myVersion.ToString();
  }
}
