// Stand-in for the vendor platform's IExternalSourcesProvider: a source of the code of compiled
// elements (their symbols files, or their decompiled code).
namespace JetBrains.MelbeTra.Feature.Services.ExternalSource
{
  public interface IExternalSourcesProvider
  {
  }
}
