// Stand-in for the vendor platform's NuGet configuration: read with NuGet's own settings, as NuGet
// reads them for a folder (its nuget.config files and the user's).
using System.Linq;
using NuGet.Configuration;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.Configs
{
  public sealed class NuGetConfig : INuGetConfig
  {
    public NuGetConfig(ISettings settings)
    {
      NativeSettings = settings;
      var provider = new PackageSourceProvider(settings);
      AllFeeds = provider.LoadPackageSources().Select(source => new NuGetFeed(source)).ToArray();
      EnabledFeeds = AllFeeds.Where(feed => feed.IsEnabled).ToArray();
      RepositoryProvider = new SourceRepositoryProvider(provider, Repository.Provider.GetCoreV3());
    }

    public NuGetFeed[] AllFeeds { get; }
    public NuGetFeed[] EnabledFeeds { get; }
    public ISettings NativeSettings { get; }
    public ISourceRepositoryProvider RepositoryProvider { get; }
    public NuGetPathContext GetPathContextSafe() => NuGetPathContext.Create(NativeSettings);
  }
}
