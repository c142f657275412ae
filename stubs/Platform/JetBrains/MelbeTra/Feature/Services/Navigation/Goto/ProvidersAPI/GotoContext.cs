// Stand-in for the vendor platform's GotoContext: the context data a search by name hands its providers.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  public class GotoContext
  {
  }
}
