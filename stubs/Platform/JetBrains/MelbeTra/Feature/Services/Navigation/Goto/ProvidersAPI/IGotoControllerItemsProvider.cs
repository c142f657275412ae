// Stand-in for the vendor platform's IGotoControllerItemsProvider: what gives a search-by-name popup its items.
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  public interface IGotoControllerItemsProvider
  {
    void ConsumePresentableItems(GotoItemsProviderModel itemsModel, int itemsCount, GotoItemsConsumer itemsConsumer);
  }
}
