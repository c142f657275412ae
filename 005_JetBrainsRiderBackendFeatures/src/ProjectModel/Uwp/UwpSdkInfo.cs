/*
 * Value types describing UWP SDKs: a description pairs a version with a display name and compares
 * by exact version plus case-insensitive name, while the info type groups the current platform
 * description with a collection of earlier ones.
 */
using System;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp
{
  public class UwpSdkDescription : IEquatable<UwpSdkDescription>
  {
    public Version Version { get; }

    public string Name { get; }

    public UwpSdkDescription(Version version, string name)
    {
      Version = version;
      Name = name;
    }

    public override string ToString()
    {
      return $"{Name} [{Version}]";
    }

    public bool Equals(UwpSdkDescription other)
    {
      if (other is null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Names differing only in case still match, so "Sdk [10.0]" equals "SDK [10.0]".
      return Version.Equals(other.Version) && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    }

    public override bool Equals(object obj)
    {
      if (obj is null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // An instance of a derived type never equals this type through this overload.
      if (obj.GetType() != typeof(UwpSdkDescription))
      {
        return false;
      }

      return Equals((UwpSdkDescription) obj);
    }

    public override int GetHashCode()
    {
      // Hashes the name with the same case-insensitive comparer used in Equals, so equal
      // descriptions always produce equal hashes.
      return (Version.GetHashCode() * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
    }
  }

  public class UwpSdkInfo
  {
    public UwpSdkDescription Platform { get; }

    public System.Collections.Generic.IReadOnlyCollection<UwpSdkDescription> PreviousPlatforms { get; }

    public UwpSdkInfo(UwpSdkDescription platform, System.Collections.Generic.IReadOnlyCollection<UwpSdkDescription> previousPlatforms)
    {
      Platform = platform;
      PreviousPlatforms = previousPlatforms;
    }
  }
}
