// Stand-in for the vendor platform's IGotoProvider: a provider of the items of a search by name.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  public interface IGotoProvider
  {
  }
}
