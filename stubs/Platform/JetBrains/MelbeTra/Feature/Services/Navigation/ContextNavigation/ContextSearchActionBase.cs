// Stand-in for the vendor platform's ContextSearchActionBase: an action that runs a context search of the given provider.
namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public abstract class ContextSearchActionBase<TContextSearch> where TContextSearch : class
  {
  }
}
