using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac
{
  /// <summary>
  /// A provisioning profile of the Apple platforms installed for the user: the property list that its
  /// signed file (<c>.mobileprovision</c>, <c>.provisionprofile</c>) carries, with the profile's name,
  /// the platforms it serves, the application id it signs (without the team's prefix; <c>*</c> for
  /// any), whether it is for development (its entitlements allow a debugger) and when it expires.
  /// </summary>
  public sealed class ProvisionProfile
  {
    private static readonly string[] ourFolders =
    {
      "Library/MobileDevice/Provisioning Profiles",
      "Library/Developer/Xcode/UserData/Provisioning Profiles"
    };

    private ProvisionProfile(string name, IReadOnlyCollection<string> platforms, string applicationId, bool isDevelopment, DateTime? expirationDate)
    {
      Name = name;
      Platforms = platforms;
      ApplicationId = applicationId;
      IsDevelopment = isDevelopment;
      ExpirationDate = expirationDate;
    }

    [NotNull] public string Name { get; }
    [NotNull] public IReadOnlyCollection<string> Platforms { get; }
    [NotNull] public string ApplicationId { get; }
    public bool IsDevelopment { get; }
    public DateTime? ExpirationDate { get; }

    public string Present() => $"{Name} ({ApplicationId})";

    /// <summary>The profiles of the user's profile folders that can be read.</summary>
    [NotNull]
    public static IReadOnlyList<ProvisionProfile> Discover()
    {
      var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
      return ourFolders.Select(folder => Path.Combine(home, folder)).Where(Directory.Exists)
        .SelectMany(Directory.EnumerateFiles)
        .Where(file => file.EndsWith(".mobileprovision", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".provisionprofile", StringComparison.OrdinalIgnoreCase))
        .Select(file => Read(File.ReadAllBytes(file))).Where(profile => profile != null).ToList();
    }

    /// <summary>The profile of a profile file's content: the property list between its XML declaration and its end, or null.</summary>
    [CanBeNull]
    public static ProvisionProfile Read([NotNull] byte[] content)
    {
      var text = Encoding.UTF8.GetString(content);
      var start = text.IndexOf("<?xml", StringComparison.Ordinal);
      var end = text.IndexOf("</plist>", StringComparison.Ordinal);
      if (start < 0 || end < start) return null;
      try
      {
        var dict = Entries(XDocument.Parse(text.Substring(start, end + "</plist>".Length - start)).Root?.Element("dict"));
        var entitlements = Entries(dict.GetValueOrDefault("Entitlements"));
        var name = dict.GetValueOrDefault("Name")?.Value;
        var applicationId = (entitlements.GetValueOrDefault("application-identifier") ?? entitlements.GetValueOrDefault("com.apple.application-identifier"))?.Value;
        if (name == null || applicationId == null) return null;
        var platforms = dict.GetValueOrDefault("Platform")?.Elements("string").Select(e => e.Value).ToList() ?? new List<string>();
        var expiration = dict.GetValueOrDefault("ExpirationDate") is { } date && DateTime.TryParse(date.Value, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var parsed) ? parsed : (DateTime?) null;
        var dot = applicationId.IndexOf('.');
        return new ProvisionProfile(name, platforms, dot < 0 ? applicationId : applicationId.Substring(dot + 1),
          entitlements.GetValueOrDefault("get-task-allow")?.Name.LocalName == "true", expiration);
      }
      catch (System.Xml.XmlException)
      {
        return null;
      }
    }

    private static Dictionary<string, XElement> Entries([CanBeNull] XElement dict)
    {
      var entries = new Dictionary<string, XElement>();
      var elements = dict?.Elements().ToList() ?? new List<XElement>();
      for (var i = 0; i + 1 < elements.Count; i++)
        if (elements[i].Name.LocalName == "key")
          entries[elements[i].Value] = elements[++i];
      return entries;
    }

    /// <summary>Whether the profile signs the bundle: its application id is the bundle's, or a wildcard that covers it.</summary>
    public bool Signs([CanBeNull] string bundleId) =>
      ApplicationId == "*" || bundleId != null && (ApplicationId == bundleId ||
                                                   ApplicationId.EndsWith(".*") && bundleId.StartsWith(ApplicationId.Substring(0, ApplicationId.Length - 1), StringComparison.Ordinal));
  }

  public static class ProvisionProfileEx
  {
    /// <summary>
    /// The profiles that are not expired and sign the bundle on the platform (watchOS apps are signed
    /// with the profiles of iOS, macOS apps with those of OSX) for an identity of the type: development
    /// profiles for development identities, the others for distribution.
    /// </summary>
    [NotNull]
    public static IReadOnlyList<ProvisionProfile> Match([NotNull] this IReadOnlyList<ProvisionProfile> profiles, ApplePlatformType platform,
      SigningIdentityType type, [CanBeNull] string bundleId)
    {
      var platformName = platform switch
      {
        ApplePlatformType.MacOS => "OSX",
        ApplePlatformType.tvOS => "tvOS",
        _ => "iOS"
      };
      return profiles.Where(profile => profile.Platforms.Contains(platformName) && profile.IsDevelopment == (type == SigningIdentityType.Development)
                                       && !(profile.ExpirationDate < DateTime.UtcNow) && profile.Signs(bundleId)).ToList();
    }
  }
}
