// Stand-in for the vendor platform's ExternalSourcesNavigationMode: where navigation to code of a
// compiled library leads.
namespace JetBrains.MelbeTra.Feature.Services.ExternalSource
{
  public enum ExternalSourcesNavigationMode
  {
    OpenIntegratedDecompiler,
    ObjectBrowser,
    MetadataView
  }
}
