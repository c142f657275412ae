// Stand-in for the vendor platform's OverlapResolveKind: how a highlighting yields to others over the
// same range.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum OverlapResolveKind
  {
    NONE,
    ERROR,
    WARNING,
    DEADCODE
  }
}
