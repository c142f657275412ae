// Stand-in for the vendor platform's PreferredNavigationType: which sources navigation to a compiled
// element prefers.
namespace JetBrains.MelbeTra.Feature.Services.ExternalSources.Core.Impl
{
  public enum PreferredNavigationType
  {
    AnyExternalSources
  }
}
