// Stand-in for the vendor platform's IGotoTypeProvider: a provider of types to a search by name.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  public interface IGotoTypeProvider : IGotoProvider
  {
  }
}
