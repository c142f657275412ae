// Stand-in for the vendor platform's DefaultPlatformConfigProvider: where the root web.config of a
// target framework lies (the .NET Framework's Config folder of its runtime version on Windows),
// cached per framework until invalidated.
using System;
using System.Collections.Concurrent;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Platforms
{
  public class DefaultPlatformConfigProvider
  {
    private readonly ConcurrentDictionary<TargetFrameworkId, VirtualFileSystemPath> myCache = new ConcurrentDictionary<TargetFrameworkId, VirtualFileSystemPath>();

    public DefaultPlatformConfigProvider(Lifetime lifetime, ILogger logger, IShellLocks locks, IPlatformManager platformManager)
    {
      platformManager.Changed.Advise(lifetime, Invalidate);
    }

    public void Invalidate() => myCache.Clear();

    protected VirtualFileSystemPath GetOrCreate(TargetFrameworkId targetFrameworkId, Func<TargetFrameworkId, VirtualFileSystemPath> calculate) =>
      myCache.GetOrAdd(targetFrameworkId, calculate);

    public virtual VirtualFileSystemPath GetRootWebConfigPath(TargetFrameworkId targetFrameworkId) =>
      GetOrCreate(targetFrameworkId, id =>
      {
        var windows = Environment.GetEnvironmentVariable("WINDIR");
        if (string.IsNullOrEmpty(windows)) return VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.Local);
        var runtime = id.Version != null && id.Version < new Version(4, 0) ? "v2.0.50727" : "v4.0.30319";
        return VirtualFileSystemPath.Parse(System.IO.Path.Combine(windows, "Microsoft.NET", "Framework", runtime, "Config"), InteractionContext.Local);
      });
  }
}
