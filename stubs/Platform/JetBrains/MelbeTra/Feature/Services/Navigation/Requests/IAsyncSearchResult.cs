// Stand-in for the vendor platform's IAsyncSearchResult: the results of a search running in the background.
namespace JetBrains.MelbeTra.Feature.Services.Navigation.Requests
{
  public interface IAsyncSearchResult
  {
  }
}
