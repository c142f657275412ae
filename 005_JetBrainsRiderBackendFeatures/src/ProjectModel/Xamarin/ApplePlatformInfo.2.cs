/*
 * Describes Apple platform releases as a display name plus a version, with fixed lists for iOS,
 * tvOS and macOS. Each list is a static array ordered from the newest version to the oldest. The
 * class gives value equality and hashing over the name and version, so entries can be compared,
 * deduplicated or used as keys. It also formats an entry as its version string followed by the
 * name in parentheses.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using System;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  public class ApplePlatformInfo : System.IEquatable<ApplePlatformInfo>
  {
    /// <summary>
    /// Every entry here is named "iOS", so within this list the version alone tells entries apart.
    /// The list is ordered from 16.1 down to 8.0.
    /// </summary>
    public static readonly ApplePlatformInfo[] IOSPlatforms =
    {
      new ApplePlatformInfo("iOS", new Version(16, 1)),
      new ApplePlatformInfo("iOS", new Version(16, 0)),
      new ApplePlatformInfo("iOS", new Version(15, 7)),
      new ApplePlatformInfo("iOS", new Version(15, 6)),
      new ApplePlatformInfo("iOS", new Version(15, 5)),
      new ApplePlatformInfo("iOS", new Version(15, 4)),
      new ApplePlatformInfo("iOS", new Version(15, 3)),
      new ApplePlatformInfo("iOS", new Version(15, 2)),
      new ApplePlatformInfo("iOS", new Version(15, 1)),
      new ApplePlatformInfo("iOS", new Version(15, 0)),
      new ApplePlatformInfo("iOS", new Version(14, 7)),
      new ApplePlatformInfo("iOS", new Version(14, 6)),
      new ApplePlatformInfo("iOS", new Version(14, 5)),
      new ApplePlatformInfo("iOS", new Version(14, 4)),
      new ApplePlatformInfo("iOS", new Version(14, 3)),
      new ApplePlatformInfo("iOS", new Version(14, 2)),
      new ApplePlatformInfo("iOS", new Version(14, 1)),
      new ApplePlatformInfo("iOS", new Version(14, 0)),
      new ApplePlatformInfo("iOS", new Version(13, 2)),
      new ApplePlatformInfo("iOS", new Version(13, 1)),
      new ApplePlatformInfo("iOS", new Version(13, 0)),
      new ApplePlatformInfo("iOS", new Version(12, 4)),
      new ApplePlatformInfo("iOS", new Version(12, 3)),
      new ApplePlatformInfo("iOS", new Version(12, 2)),
      new ApplePlatformInfo("iOS", new Version(12, 1)),
      new ApplePlatformInfo("iOS", new Version(12, 0)),
      new ApplePlatformInfo("iOS", new Version(11, 4)),
      new ApplePlatformInfo("iOS", new Version(11, 3)),
      new ApplePlatformInfo("iOS", new Version(11, 2)),
      new ApplePlatformInfo("iOS", new Version(11, 1)),
      new ApplePlatformInfo("iOS", new Version(11, 0)),
      new ApplePlatformInfo("iOS", new Version(10, 3)),
      new ApplePlatformInfo("iOS", new Version(10, 2)),
      new ApplePlatformInfo("iOS", new Version(10, 1)),
      new ApplePlatformInfo("iOS", new Version(10, 0)),
      new ApplePlatformInfo("iOS", new Version(9, 3)),
      new ApplePlatformInfo("iOS", new Version(9, 2)),
      new ApplePlatformInfo("iOS", new Version(9, 1)),
      new ApplePlatformInfo("iOS", new Version(9, 0)),
      new ApplePlatformInfo("iOS", new Version(8, 4)),
      new ApplePlatformInfo("iOS", new Version(8, 3)),
      new ApplePlatformInfo("iOS", new Version(8, 2)),
      new ApplePlatformInfo("iOS", new Version(8, 1)),
      new ApplePlatformInfo("iOS", new Version(8, 0))
    };

    /// <summary>
    /// Every entry is named "tvOS". The list runs from 16.1 down to 9.0, but not every minor
    /// version that appears in the iOS list appears here.
    /// </summary>
    public static readonly ApplePlatformInfo[] TvOSPlatforms =
    {
      new ApplePlatformInfo("tvOS", new Version(16, 1)),
      new ApplePlatformInfo("tvOS", new Version(16, 0)),
      new ApplePlatformInfo("tvOS", new Version(15, 7)),
      new ApplePlatformInfo("tvOS", new Version(15, 6)),
      new ApplePlatformInfo("tvOS", new Version(15, 5)),
      new ApplePlatformInfo("tvOS", new Version(15, 4)),
      new ApplePlatformInfo("tvOS", new Version(15, 3)),
      new ApplePlatformInfo("tvOS", new Version(15, 2)),
      new ApplePlatformInfo("tvOS", new Version(15, 1)),
      new ApplePlatformInfo("tvOS", new Version(15, 0)),
      new ApplePlatformInfo("tvOS", new Version(14, 7)),
      new ApplePlatformInfo("tvOS", new Version(14, 6)),
      new ApplePlatformInfo("tvOS", new Version(14, 5)),
      new ApplePlatformInfo("tvOS", new Version(14, 4)),
      new ApplePlatformInfo("tvOS", new Version(14, 3)),
      new ApplePlatformInfo("tvOS", new Version(14, 2)),
      new ApplePlatformInfo("tvOS", new Version(14, 0)),
      new ApplePlatformInfo("tvOS", new Version(13, 2)),
      new ApplePlatformInfo("tvOS", new Version(13, 0)),
      new ApplePlatformInfo("tvOS", new Version(12, 4)),
      new ApplePlatformInfo("tvOS", new Version(12, 3)),
      new ApplePlatformInfo("tvOS", new Version(12, 2)),
      new ApplePlatformInfo("tvOS", new Version(12, 1)),
      new ApplePlatformInfo("tvOS", new Version(12, 0)),
      new ApplePlatformInfo("tvOS", new Version(11, 4)),
      new ApplePlatformInfo("tvOS", new Version(11, 3)),
      new ApplePlatformInfo("tvOS", new Version(11, 2)),
      new ApplePlatformInfo("tvOS", new Version(11, 1)),
      new ApplePlatformInfo("tvOS", new Version(11, 0)),
      new ApplePlatformInfo("tvOS", new Version(10, 2)),
      new ApplePlatformInfo("tvOS", new Version(10, 1)),
      new ApplePlatformInfo("tvOS", new Version(10, 0)),
      new ApplePlatformInfo("tvOS", new Version(9, 2)),
      new ApplePlatformInfo("tvOS", new Version(9, 1)),
      new ApplePlatformInfo("tvOS", new Version(9, 0))
    };

    /// <summary>
    /// Unlike the other two lists, each macOS entry carries its release name. An entry and an iOS
    /// entry with the same version number therefore never compare equal, because the names differ.
    /// </summary>
    public static readonly ApplePlatformInfo[] MacOSPlatforms =
    {
      new ApplePlatformInfo("macOS Monterey", new Version(12, 0)),
      new ApplePlatformInfo("macOS Big Sur", new Version(11, 0)),
      new ApplePlatformInfo("macOS Catalina", new Version(10, 15)),
      new ApplePlatformInfo("macOS Mojave", new Version(10, 14)),
      new ApplePlatformInfo("macOS High Sierra", new Version(10, 13)),
      new ApplePlatformInfo("macOS Sierra", new Version(10, 12)),
      new ApplePlatformInfo("OS X El Capitan", new Version(10, 11)),
      new ApplePlatformInfo("OS X Yosemite", new Version(10, 10)),
      new ApplePlatformInfo("OS X Mavericks", new Version(10, 9)),
      new ApplePlatformInfo("OS X Mountain Lion", new Version(10, 8)),
      new ApplePlatformInfo("OS X Lion", new Version(10, 7))
    };

    [NotNull]
    public string Name { get; }

    [NotNull]
    public Version Version { get; }

    /// <summary>
    /// Formats through the version-string helper in JetBrains.Util. ToString builds on this output,
    /// so any change to it also changes the displayed text.
    /// </summary>
    [NotNull]
    public string ToVersionString() => Version.ToStringWithNoZerosForBuildAndRevision();

    public ApplePlatformInfo(
      [NotNull] string name,
      [NotNull] Version version)
    {
      Name = name;
      Version = version;
    }

    /// <summary>
    /// Equality needs both the name and the version to match. For example, iOS 15.0 and tvOS 15.0
    /// are different entries, even though their versions are equal.
    /// </summary>
    public bool Equals(ApplePlatformInfo other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // string.Equals does an ordinal, case-sensitive comparison, so "iOS" and "IOS" would count
      // as different names.
      return string.Equals(Name, other.Name) && Version.Equals(other.Version);
    }

    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact runtime type, so a derived-type instance never equals a base instance
      // through this overload, even when its fields match.
      if (obj.GetType() != GetType()) return false;

      return Equals((ApplePlatformInfo) obj);
    }

    public override int GetHashCode()
    {
      // The name hash is multiplied by 397 and then XORed with the version hash. Unchecked
      // arithmetic lets the multiplication wrap on overflow instead of throwing. Two entries that
      // are equal by the rules above always produce the same hash.
      unchecked
      {
        return (Name.GetHashCode() * 397) ^ Version.GetHashCode();
      }
    }

    public override string ToString()
    {
      // Produces the version string followed by the name in parentheses, for example the formatted
      // 16.1 followed by " (iOS)".
      return ToVersionString() + " (" + Name + ")";
    }
  }
}
