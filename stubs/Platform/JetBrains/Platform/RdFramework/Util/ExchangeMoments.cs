// Stand-in for the vendor platform's ExchangeMoments: at which moments a synchronous protocol call
// lets other protocol messages be processed while it waits.
namespace JetBrains.Platform.RdFramework.Util
{
  public enum ExchangeMoments
  {
    None
  }
}
