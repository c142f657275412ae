// Stand-in for the vendor platform's DaemonDisableResult: why the daemon is off for a file, and
// whether it turns on again by itself.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public readonly struct DaemonDisableResult
  {
    public DaemonDisableResult(string reason, bool isTemporary)
    {
      Reason = reason;
      IsTemporary = isTemporary;
    }

    public string Reason { get; }
    public bool IsTemporary { get; }
  }
}
