// Stand-in for the vendor platform's GotoItemsProviderModel: the filter text of a search by name and
// whether it also looks in libraries.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders
{
  public class GotoItemsProviderModel
  {
    public GotoItemsProviderModel(string filterString, bool isSearchingInLibs)
    {
      FilterString = filterString;
      IsSearchingInLibs = isSearchingInLibs;
    }

    public string FilterString { get; }
    public bool IsSearchingInLibs { get; }
  }
}
