namespace Mono.Debugging.Client.Values.Render
{
  /// <summary>Whether the IDE offers to evaluate a failed value again.</summary>
  public enum Refresh
  {
    Disallow,
    AllowRefresh,
    AllowForceRefresh
  }
}
