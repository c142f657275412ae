// Stand-in for the vendor platform's DotNetToolCache: the global and local .NET tools, as read at
// one moment.
namespace JetBrains.ProjectModel.NuGet.DotNetTools
{
  public sealed class DotNetToolCache
  {
    public DotNetToolCache(ToolGlobalCache toolGlobalCache, ToolLocalCache toolLocalCache)
    {
      ToolGlobalCache = toolGlobalCache;
      ToolLocalCache = toolLocalCache;
    }

    public ToolGlobalCache ToolGlobalCache { get; }
    public ToolLocalCache ToolLocalCache { get; }
  }
}
