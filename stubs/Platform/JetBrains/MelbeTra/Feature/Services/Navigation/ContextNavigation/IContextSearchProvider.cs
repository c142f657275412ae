// Stand-in for the vendor platform's IContextSearchProvider: a search that the IDE's navigation
// offers for the selection of a data context.
namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public interface IContextSearchProvider
  {
  }
}
