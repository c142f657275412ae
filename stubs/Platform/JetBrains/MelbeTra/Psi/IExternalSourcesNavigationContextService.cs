// Stand-in for the vendor platform's IExternalSourcesNavigationContextService: the context of navigation into
// library sources.

namespace JetBrains.MelbeTra.Psi
{
  public interface IExternalSourcesNavigationContextService
  {
  }
}
