// Stand-in for the vendor platform's MsdnOnlineHelpProvider: the framework's documentation pages of
// compiled elements.
namespace JetBrains.MelbeTra.Feature.Services.OnlineHelp
{
  public class MsdnOnlineHelpProvider : IOnlineHelpProvider
  {
    public virtual string Name => "MSDN";
    public virtual int Priority => 10;
  }
}
