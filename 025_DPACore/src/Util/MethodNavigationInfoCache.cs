namespace DPA.Core.Util
{
  /// <summary>
  /// The navigation targets of the methods the monitoring shows, kept for the monitoring's scope;
  /// the methods' declarations are found through MethodDeclarationsCache.
  /// </summary>
  public class MethodNavigationInfoCache
  {
    public MethodNavigationInfoCache(MethodDeclarationsCache methodDeclarationsCache) => MethodDeclarations = methodDeclarationsCache;

    public MethodDeclarationsCache MethodDeclarations { get; }
  }
}
