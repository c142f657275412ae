// Stand-in for the vendor platform's IInstantGotoProvider: a provider of the items a search by name shows at once.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  public interface IInstantGotoProvider : IGotoProvider
  {
  }
}
