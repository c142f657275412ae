/*
 * Describes one Xcode installation: its root folder, an optional version and build string, and
 * whether it is the system default. An installation counts as valid only when both the root and
 * its Contents/Developer folder are absolute paths to existing directories. Present builds a
 * rich-text label from these values. Equality and hashing use the root, the version and the build
 * string, but ignore IsSystem.
 */
using System;
using JetBrains.Annotations;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Discovering
{
  public sealed class XCodeInstallation : IEquatable<XCodeInstallation>
  {
    [NotNull] public FileSystemPath Root { get; }
    [CanBeNull] public Version Version { get; }
    [CanBeNull] public String BuildVersion { get; }
    public Boolean IsSystem { get; }

    /// <summary>
    /// Derived from the root on each access; a root R gives R/Contents/Developer.
    /// </summary>
    [NotNull] public FileSystemPath DeveloperPath => Root / "Contents" / "Developer";

    /// <summary>
    /// This reads the file system on every access, so the result can change between calls.
    /// </summary>
    public Boolean IsValid => Root.IsAbsolute && Root.ExistsDirectory &&
                              DeveloperPath.IsAbsolute && DeveloperPath.ExistsDirectory;

    public XCodeInstallation([NotNull] FileSystemPath root, [CanBeNull] Version version,
      [CanBeNull] String buildVersion, Boolean isSystem)
    {
      Root = root;
      Version = version;
      BuildVersion = buildVersion;
      IsSystem = isSystem;
    }

    [NotNull]
    public RichText Present()
    {
      var text = new RichText();
      // Null when Version is unknown; otherwise zero build and revision parts are dropped from the
      // text.
      var versionString = Version?.ToStringWithNoZerosForBuildAndRevision();

      // The system installation is shown as a bold default label with the version in parentheses
      // when known; any other installation shows the bare version, or the unknown label.
      if (IsSystem)
      {
        text.Append(Resources.Strings.XCodeInstallation_Presentation_Default_Text, new TextStyle(JetFontStyles.Bold));
        if (versionString != null)
          text.Append(" (" + versionString + ")");
      }
      else
      {
        text.Append(versionString ?? Resources.Strings.XCodeInstallation_Presentation_Unknown_Text);
      }

      text.Append(" - ");

      // An empty root shows the missing label in angle brackets instead of a path.
      var rootPath = Root.IsEmpty
        ? "<" + Resources.Strings.XCodeInstallation_Presentation_Missing_Text + ">"
        : Root.FullPath;

      // The path is gray when the installation is valid and red when it is not.
      text.Append(rootPath, TextStyle.FromForeColor(IsValid ? JetRgbaColors.Gray : JetRgbaColors.Red));

      return text.TODO();
    }

    public bool Equals(XCodeInstallation other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // IsSystem takes no part here, so a system and a non-system entry with the same root,
      // version and build compare equal, which keeps this consistent with GetHashCode.
      return Root.Equals(other.Root) && Equals(Version, other.Version) && BuildVersion == other.BuildVersion;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(this, obj)) return true;
      return obj is XCodeInstallation && Equals((XCodeInstallation) obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hashCode = Root.GetHashCode();
        // A null part contributes 0, and unchecked lets the multiplication wrap instead of
        // throwing on overflow.
        hashCode = (hashCode * 397) ^ (Version != null ? Version.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ (BuildVersion != null ? BuildVersion.GetHashCode() : 0);
        return hashCode;
      }
    }

    public override String ToString()
    {
      return $"XCode '{Root}' {Version} {BuildVersion} System={IsSystem}";
    }
  }
}
