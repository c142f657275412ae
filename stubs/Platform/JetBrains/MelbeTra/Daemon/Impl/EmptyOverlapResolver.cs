// Stand-in for the vendor platform's EmptyOverlapResolver: keeps every overlapping highlighting.
namespace JetBrains.MelbeTra.Daemon.Impl
{
  public sealed class EmptyOverlapResolver : IHighlightingOverlapResolver
  {
    public static readonly EmptyOverlapResolver Instance = new EmptyOverlapResolver();
  }
}
