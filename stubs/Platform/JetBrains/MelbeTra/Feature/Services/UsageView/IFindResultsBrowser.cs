// Stand-in for the vendor platform's IFindResultsBrowser: what shows the results of a search (a
// product puts its own in place).
using JetBrains.MelbeTra.Feature.Services.Occurrences;

namespace JetBrains.MelbeTra.Feature.Services.UsageView
{
  public interface IFindResultsBrowser
  {
    void ShowContent(IOccurrenceBrowserDescriptor descriptor);
  }
}
