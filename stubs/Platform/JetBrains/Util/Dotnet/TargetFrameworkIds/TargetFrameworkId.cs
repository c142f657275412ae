// Stand-in for the vendor platform's TargetFrameworkId: a target framework of a project, parsed by
// NuGet's framework library from its short ("net8.0") or long (".NETCoreApp,Version=v8.0") name.
using System;
using NuGet.Frameworks;

namespace JetBrains.Util.Dotnet.TargetFrameworkIds
{
  public sealed class TargetFrameworkId : IEquatable<TargetFrameworkId>, IComparable<TargetFrameworkId>, IComparable
  {
    private readonly NuGetFramework myFramework;

    private static readonly System.Collections.Concurrent.ConcurrentDictionary<TargetFrameworkId, byte> ourKnownIds = new System.Collections.Concurrent.ConcurrentDictionary<TargetFrameworkId, byte>();

    private TargetFrameworkId(NuGetFramework framework)
    {
      myFramework = framework;
      ourKnownIds.TryAdd(this, 0);
    }

    /// <summary>Every framework that an id was made for in this process.</summary>
    public static System.Collections.Generic.ICollection<TargetFrameworkId> AllKnownIds => ourKnownIds.Keys;

    public TargetFrameworkId(string name) : this(NuGetFramework.Parse(name)) { }

    public static TargetFrameworkId Create(string name) => new TargetFrameworkId(NuGetFramework.Parse(name));
    public static TargetFrameworkId Create(NuGetFramework framework) => new TargetFrameworkId(framework);
    /// <summary>The framework of the identifier and version; without a version, the identifier is a name ("net40").</summary>
    public static TargetFrameworkId Create(string frameworkIdentifier, System.Version version) =>
      new TargetFrameworkId(version == null ? NuGetFramework.Parse(frameworkIdentifier) : new NuGetFramework(frameworkIdentifier, version));
    public NuGetFramework NuGetFramework => myFramework;

    /// <summary>Orders frameworks by their identifier, then their version (net8.0 before net10.0).</summary>
    public int CompareTo(TargetFrameworkId other)
    {
      if (other is null) return 1;
      var byIdentifier = string.Compare(myFramework.Framework, other.myFramework.Framework, StringComparison.OrdinalIgnoreCase);
      return byIdentifier != 0 ? byIdentifier : myFramework.Version.CompareTo(other.myFramework.Version);
    }

    int IComparable.CompareTo(object obj) => CompareTo(obj as TargetFrameworkId);

    /// <summary>The parts of the framework's name as the IDE shows them; with <paramref name="withPlatform"/>, its platform too.</summary>
    public TargetFrameworkUIPresentationSections GetUIPresentationSections(bool withPlatform)
    {
      var name = IsNetCoreApp ? Version.Major >= 5 ? ".NET" : ".NET Core" : IsNetFramework ? ".NET Framework" : IsNetStandard ? ".NET Standard" : myFramework.Framework;
      var version = myFramework.Version.Major == 0 && myFramework.Version.Minor == 0 ? "" : $"{myFramework.Version.Major}.{myFramework.Version.Minor}";
      var platformVersion = myFramework.PlatformVersion == null || myFramework.PlatformVersion.Major == 0 ? "" : myFramework.PlatformVersion.ToString();
      return withPlatform
        ? new TargetFrameworkUIPresentationSections(name, version, myFramework.Profile, myFramework.Platform, platformVersion)
        : new TargetFrameworkUIPresentationSections(name, version, myFramework.Profile, "", "");
    }

    /// <summary>The long name, which tells one framework from another.</summary>
    public string UniqueString => myFramework.DotNetFrameworkName;
    /// <summary>The short name, as a project file writes it.</summary>
    public string PresentableString => myFramework.GetShortFolderName();

    /// <summary>The framework's short name (its folder name).</summary>
    public string Name => PresentableString;
    /// <summary>The framework's short name, as NuGet writes it in folder names (net10.0).</summary>
    public string GetShortFolderName() => myFramework.GetShortFolderName();
    public Version Version => myFramework.Version;
    public bool IsNetCoreApp => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.NetCoreApp;
    public bool IsNetFramework => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.Net;
    public bool IsNetStandard => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.NetStandard;
    // The mobile platforms: the classic Xamarin frameworks, or .NET with the platform of the OS (net10.0-android).
    public bool IsXamarinAndroid => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.MonoAndroid || IsNetCoreAppFor("android");
    public bool IsXamarinIOS => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.XamarinIOs || IsNetCoreAppFor("ios");
    public bool IsXamarinMac => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.XamarinMac || IsNetCoreAppFor("macos");
    public bool IsXamarinMacCatalyst => IsNetCoreAppFor("maccatalyst");
    public bool IsXamarinTVOS => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.XamarinTVOS || IsNetCoreAppFor("tvos");
    public bool IsXamarinWatchOS => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.XamarinWatchOS || IsNetCoreAppFor("watchos");
    public bool IsXamarinMacios => IsXamarinIOS || IsXamarinMac || IsXamarinMacCatalyst || IsXamarinTVOS || IsXamarinWatchOS;
    /// <summary>The Xamarin.iOS framework of before .NET (not netN.0-ios).</summary>
    public bool IsOldXamarinIOS => myFramework.Framework == FrameworkConstants.FrameworkIdentifiers.XamarinIOs;
    /// <summary>The framework as the project file names it: the stand-in reads the frameworks from the project's own names, so the id itself.</summary>
    public TargetFrameworkId TargetFrameworkBeforeEvaluation => this;
    /// <summary>The framework as an MSBuild property gives it (its short name).</summary>
    public string GetMsBuildTargetFrameworkText() => myFramework.GetShortFolderName();
    private bool IsNetCoreAppFor(string platform) => IsNetCoreApp && string.Equals(myFramework.Platform, platform, StringComparison.OrdinalIgnoreCase);
    /// <summary>The framework's short name, as a project file writes it, or null where it has none.</summary>
    public string TryGetShortIdentifier() => myFramework.IsUnsupported ? null : myFramework.GetShortFolderName();
    public string PlatformIdentifier => myFramework.Platform;

    public string GetUIPresentation() => IsNetCoreApp && Version.Major >= 5 ? $".NET {Version.Major}.{Version.Minor}" : PresentableString;

    public bool Equals(TargetFrameworkId other) => other is not null && myFramework.Equals(other.myFramework);
    public override bool Equals(object obj) => Equals(obj as TargetFrameworkId);
    public override int GetHashCode() => myFramework.GetHashCode();
    public override string ToString() => PresentableString;
  }
}
