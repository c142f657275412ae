// Stand-in for the vendor platform's NuGetFeed: a package source of the NuGet configuration, by its
// id (its address), name and whether it is enabled.
using System;
using System.Threading;
using System.Threading.Tasks;
using NuGet.Configuration;

namespace JetBrains.ProjectModel.NuGet.Configs
{
  public sealed class NuGetFeed
  {
    public NuGetFeed(PackageSource source)
    {
      NativeSource = source;
    }

    public PackageSource NativeSource { get; }
    public string FeedId => NuGetExtensions.GetFeedId(NativeSource);
    public string Name => NativeSource.Name;
    public string Url => NativeSource.Source;
    public bool IsEnabled => NativeSource.IsEnabled;
    public string Alias => Name;
    public string Description => Url;
    public string DetailedInfo => Url;
    public string Warning { get; set; }

    public bool IsNuGetOrg() => Uri.TryCreate(Url, UriKind.Absolute, out var uri) && uri.Host.EndsWith("nuget.org", StringComparison.OrdinalIgnoreCase);

    /// <summary>Drops the credentials kept for the source, so that they are asked for again.</summary>
    public void InvalidateCredentials(NuGetFeedManager feedManager) => feedManager.InvalidateCredentials(this);

    public override string ToString() => $"{Name} ({Url})";
  }
}
