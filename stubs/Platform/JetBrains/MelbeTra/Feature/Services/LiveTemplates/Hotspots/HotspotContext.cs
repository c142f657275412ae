// Stand-in for the vendor platform's HotspotContext: a hotspot of a session at a range of a document, as its macro sees it.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public class HotspotContext : IHotspotContext
  {
    public HotspotContext(IHotspotSessionContext sessionContext, DocumentRange range, IHotspotSession session)
    {
      SessionContext = sessionContext;
      Range = range;
      Session = session;
    }

    public IHotspotSessionContext SessionContext { get; }
    public DocumentRange Range { get; }
    public IHotspotSession Session { get; }
  }
}
