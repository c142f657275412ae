// Stand-in for the vendor platform's SearchRequest: a search of the code model (for usages,
// inheritors...), with its title.
namespace JetBrains.MelbeTra.Feature.Services.Navigation.Requests
{
  public abstract class SearchRequest
  {
    public abstract string Title { get; }
  }
}
