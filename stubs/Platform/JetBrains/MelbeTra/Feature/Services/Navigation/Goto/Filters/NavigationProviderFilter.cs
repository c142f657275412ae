// Stand-in for the vendor platform's NavigationProviderFilter: a filter that is on or off.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Filters
{
  public sealed class NavigationProviderFilter : INavigationProviderFilter
  {
    public NavigationProviderFilter(bool isEnabled) { IsEnabled = isEnabled; }

    public bool IsEnabled { get; }
  }
}
