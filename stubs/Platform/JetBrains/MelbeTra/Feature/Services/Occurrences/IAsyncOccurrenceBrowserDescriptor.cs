// Stand-in for the vendor platform's IAsyncOccurrenceBrowserDescriptor: a browser's results that a
// search still adds to, with the signal that stops the search.
using JetBrains.Collections.Viewable;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public interface IAsyncOccurrenceBrowserDescriptor : IOccurrenceBrowserDescriptor
  {
    ISignal<bool> StopSignal { get; }
  }
}
