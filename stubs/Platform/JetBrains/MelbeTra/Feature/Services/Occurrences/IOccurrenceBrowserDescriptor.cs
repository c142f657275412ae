// Stand-in for the vendor platform's IOccurrenceBrowserDescriptor: the results of one search as a
// browser shows them (the grouping rules of this product read none of its members).
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public interface IOccurrenceBrowserDescriptor
  {
  }
}
