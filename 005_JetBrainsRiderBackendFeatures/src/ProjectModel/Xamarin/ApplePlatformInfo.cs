/*
 * Describes one Apple operating-system release as a name plus a version, and can show that name
 * localized when a resource type and key are both given. Equality and hashing use only the name
 * and version, so the resource fields never decide whether two entries match. Three static
 * catalogs list iOS, tvOS and macOS releases, newest first, and every catalog entry carries a
 * resource type and key for its display name. The ToString and ToVersionString methods turn an
 * entry into version text for display.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.MelbeTra.Resources.Shell.I18n;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  /// <summary>
  /// Each instance is immutable after construction, because all four properties are get-only and
  /// are set once in the constructor.
  /// </summary>
  public class ApplePlatformInfo : IEquatable<ApplePlatformInfo>
  {
    /// <summary>
    /// Raw platform name, such as "iOS" or "macOS Mojave". It is one of the two fields used by
    /// equality, and it is the fallback for PresentationName.
    /// </summary>
    [NotNull] public string Name { get; }
    /// <summary>
    /// Release version. The catalogs build it from major and minor parts only, so its build and
    /// revision parts are left undefined.
    /// </summary>
    [NotNull] public Version Version { get; }
    /// <summary>
    /// Type that holds the localized resources. It is optional, and it only matters together with
    /// NameResourceName.
    /// </summary>
    [CanBeNull] public Type ResourceType { get; }
    /// <summary>
    /// Key looked up in ResourceType. Every iOS entry shares "IOS_Text" and every tvOS entry shares
    /// "TvOS_Text", while each macOS entry has its own key.
    /// </summary>
    [CanBeNull] public string NameResourceName { get; }

    /// <summary>
    /// Uses the localized string only when both ResourceType and NameResourceName are non-null; if
    /// either is missing it falls back to Name. Every catalog entry supplies both, so catalog
    /// entries always go through JetResourceManager. The lookup runs again on each read and is not
    /// cached.
    /// </summary>
    [NotNull]
    public string PresentationName => ResourceType != null && NameResourceName != null
      ? JetResourceManager.GetString(ResourceType, NameResourceName)
      : Name;
        
    /// <summary>
    /// Version text only, without the name. ToString builds on this method.
    /// </summary>
    [NotNull]
    public string ToVersionString()
    {
      // Delegates formatting to a JetBrains.Util extension on Version, so changing how versions
      // print affects both this method and ToString.
      return Version.ToStringWithNoZerosForBuildAndRevision();
    }

    /// <summary>
    /// The resource parameters are optional, so callers that pass only a name and version get a
    /// PresentationName equal to Name.
    /// </summary>
    public ApplePlatformInfo([NotNull] string name, [NotNull] Version version, [CanBeNull] Type resourceType = null, [CanBeNull] string nameResourceName = null)
    {
      Name = name;
      Version = version;
      ResourceType = resourceType;
      NameResourceName = nameResourceName;
    }

    /// <summary>
    /// Compares Name with ordinal string equality and Version by value, so two entries that differ
    /// only in their resource type or key count as equal.
    /// </summary>
    public bool Equals(ApplePlatformInfo other)
    {
      // Checks for null before dereferencing other, so a null argument returns false instead of
      // throwing.
      if (other == null) return false;
      // Shortcut for the same instance, which skips the string and version comparisons.
      if (ReferenceEquals(this, other)) return true;
      // Name and Version are declared NotNull, so calling Equals on them here assumes the
      // constructor was given non-null values.
      return string.Equals(Name, other.Name) && Version.Equals(other.Version);
    }

    /// <summary>
    /// Object overload used by hash-based collections and by untyped callers. It forwards to the
    /// typed Equals once the type checks pass.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact same runtime type, so the cast on the next line cannot fail.
      if (obj.GetType() != GetType()) return false;
      return Equals((ApplePlatformInfo) obj);
    }

    /// <summary>
    /// Must stay consistent with Equals: it hashes exactly Name and Version, and nothing else.
    /// </summary>
    public override int GetHashCode()
    {
      // Multiplies the name hash by the odd constant 397 and XORs in the version hash. This
      // spreads entries that share a name, such as every iOS row, across buckets by version. In
      // the default unchecked context the multiplication wraps on overflow instead of throwing.
      return (Name.GetHashCode() * 397) ^ Version.GetHashCode();
    }

    /// <summary>
    /// Diagnostic form: the version text, then the raw Name in parentheses. It never uses the
    /// localized PresentationName.
    /// </summary>
    public override string ToString()
    {
      // For example, the iOS 15.4 entry prints as its version string followed by " (iOS)".
      return ToVersionString() + " (" + Name + ")";
    }

    /// <summary>
    /// iOS releases in descending version order, newest first. All entries share the name "iOS", so
    /// entries differ only by Version. The array itself is readonly, but its elements can still be
    /// replaced through the public reference.
    /// </summary>
    [NotNull] public static readonly ApplePlatformInfo[] IOSPlatforms = new[]
    {
      new ApplePlatformInfo("iOS", new Version(16, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(16, 0), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(15, 7), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(15, 6), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(15, 5), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(15, 4), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(15, 3), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(15, 2), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(15, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(15, 0), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(14, 7), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(14, 6), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(14, 5), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(14, 4), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(14, 3), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(14, 2), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(14, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(14, 0), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(13, 2), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(13, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(13, 0), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(12, 4), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(12, 3), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(12, 2), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(12, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(12, 0), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(11, 4), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(11, 3), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(11, 2), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(11, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(11, 0), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(10, 3), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(10, 2), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(10, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(10, 0), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(9, 3), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(9, 2), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(9, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(9, 0), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(8, 4), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(8, 3), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(8, 2), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(8, 1), typeof(Strings), nameResourceName: "IOS_Text"),
      new ApplePlatformInfo("iOS", new Version(8, 0), typeof(Strings), nameResourceName: "IOS_Text")
    };

    /// <summary>
    /// tvOS releases in descending order, all named "tvOS". Not every minor version is listed; for
    /// example, the list has no 14.1 or 13.1, so code must not assume the versions are contiguous.
    /// </summary>
    [NotNull] public static readonly ApplePlatformInfo[] TvOSPlatforms = new[]
    {
      new ApplePlatformInfo("tvOS", new Version(16, 1), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(16, 0), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(15, 7), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(15, 6), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(15, 5), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(15, 4), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(15, 3), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(15, 2), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(15, 1), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(15, 0), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(14, 7), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(14, 6), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(14, 5), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(14, 4), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(14, 3), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(14, 2), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(14, 0), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(13, 2), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(13, 0), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(12, 4), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(12, 3), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(12, 2), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(12, 1), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(12, 0), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(11, 4), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(11, 3), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(11, 2), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(11, 1), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(11, 0), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(10, 2), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(10, 1), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(10, 0), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(9, 2), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(9, 1), typeof(Strings), nameResourceName: "TvOS_Text"),
      new ApplePlatformInfo("tvOS", new Version(9, 0), typeof(Strings), nameResourceName: "TvOS_Text")
    };

    /// <summary>
    /// macOS releases newest first. Unlike the iOS and tvOS lists, each entry has its own name and
    /// resource key, and versions before 11 use the 10.x minor number to tell releases apart.
    /// </summary>
    [NotNull] public static readonly ApplePlatformInfo[] MacOSPlatforms = new[]
    {
      new ApplePlatformInfo("macOS Monterey", new Version(12, 0), typeof(Strings), nameResourceName: "MacOSMonterey_Text"),
      new ApplePlatformInfo("macOS Big Sur", new Version(11, 0), typeof(Strings), nameResourceName: "MacOSBigSur_Text"),
      new ApplePlatformInfo("macOS Catalina", new Version(10, 15), typeof(Strings), nameResourceName: "MacOSCatalina_Text"),
      new ApplePlatformInfo("macOS Mojave", new Version(10, 14), typeof(Strings), nameResourceName: "MacOSMojave_Text"),
      new ApplePlatformInfo("macOS High Sierra", new Version(10, 13), typeof(Strings), nameResourceName: "MacOSHighSierra_Text"),
      new ApplePlatformInfo("macOS Sierra", new Version(10, 12), typeof(Strings), nameResourceName: "MacOSSierra_Text"),
      new ApplePlatformInfo("OS X El Capitan", new Version(10, 11), typeof(Strings), nameResourceName: "OSXElCapitan_Text"),
      new ApplePlatformInfo("OS X Yosemite", new Version(10, 10), typeof(Strings), nameResourceName: "OSXYosemite_Text"),
      new ApplePlatformInfo("OS X Mavericks", new Version(10, 9), typeof(Strings), nameResourceName: "OSXMavericks_Text"),
      new ApplePlatformInfo("OS X Mountain Lion", new Version(10, 8), typeof(Strings), nameResourceName: "OSXMountainLion_Text"),
      new ApplePlatformInfo("OS X Lion", new Version(10, 7), typeof(Strings), nameResourceName: "OSXLion_Text")
    };
  }
}
