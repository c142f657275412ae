// Stand-in for the vendor platform's IExternalSourcesNavigationContextService: the context of navigation into
// library sources.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  public interface IExternalSourcesNavigationContextService
  {
  }
}
