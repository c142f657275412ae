// Stand-in for the vendor platform's ISearchablePage: an options page that the options' search
// finds by its words.
namespace JetBrains.Application.UI.Options
{
  public interface ISearchablePage
  {
    OptionsPageKeywords GetKeywords();
  }
}
