// Stand-in for the vendor platform's GoogleCompiledElementOnlineHelpProvider: a web search for a
// compiled element.
namespace JetBrains.MelbeTra.Feature.Services.OnlineHelp
{
  public class GoogleCompiledElementOnlineHelpProvider : IOnlineHelpProvider
  {
    public virtual string Name => "Google";
    public virtual int Priority => 100;
  }
}
