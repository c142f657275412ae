// Stand-in for the vendor platform's INavigationProviderFilter: a filter of a search by name's providers.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Filters
{
  public interface INavigationProviderFilter
  {
    bool IsEnabled { get; }
  }
}
