// Stand-in for the native ETW collector's log mask: what the collector logs.
namespace JetBrains.Etw
{
  public enum EtwCollectorLogMask
  {
    jet_collector_reset_on_ack = 1
  }
}
