// Stand-in for the vendor platform's MatchingInfo: where a found item's name matched the filter.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  public class MatchingInfo
  {
    public MatchingInfo(string filter) { Filter = filter; }

    public string Filter { get; }
  }
}
