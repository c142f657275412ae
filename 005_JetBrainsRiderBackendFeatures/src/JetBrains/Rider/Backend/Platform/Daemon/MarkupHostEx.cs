using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Platform.Daemon
{
  /// <summary>
  /// The data that the markup host puts on a backend document: the adapter between the document's
  /// markup and its markup model of the protocol.
  /// </summary>
  public static class MarkupHostEx
  {
    public static readonly Key<IRiderMarkupModelAdapter> HighlighterAdapter = RiderMarkupHost.HighlighterAdapterKey;
  }
}
