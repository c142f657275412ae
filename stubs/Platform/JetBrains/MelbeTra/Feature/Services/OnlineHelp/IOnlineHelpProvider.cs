// Stand-in for the vendor platform's IOnlineHelpProvider: a provider of the online help of a code
// element (its documentation page, or a search for it). The code model whose elements it would take
// is not here, so providers are known by name and priority only.
namespace JetBrains.MelbeTra.Feature.Services.OnlineHelp
{
  public interface IOnlineHelpProvider
  {
    string Name { get; }
    /// <summary>Providers with a lower priority are asked first.</summary>
    int Priority { get; }
  }
}
