// Stand-in for the vendor platform's IMarkupAdaptersProvider: the adapters between the backend's
// markup of documents and the other side's markup models, while their sessions last.
using JetBrains.Collections.Viewable;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public interface IMarkupAdaptersProvider
  {
    ViewableSet<IRiderMarkupModelAdapter> MarkupAdapters { get; }
  }
}
