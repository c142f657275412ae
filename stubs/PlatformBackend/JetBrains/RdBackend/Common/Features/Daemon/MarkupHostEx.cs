// Stand-in for the vendor platform's MarkupHostEx: the data that a markup host puts on a backend
// document: the adapter between the document's markup and its markup model of the protocol, and
// the suppressor of its markup session.
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public static class MarkupHostEx
  {
    public static readonly Key<IRiderMarkupModelAdapter> HighlighterAdapter = RiderMarkupHost.HighlighterAdapterKey;
    public static readonly Key<RiderMarkupSuppressor> Key = new Key<RiderMarkupSuppressor>("MarkupSuppressor");
  }
}
