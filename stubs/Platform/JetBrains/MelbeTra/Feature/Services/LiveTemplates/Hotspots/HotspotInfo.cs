// Stand-in for the vendor platform's HotspotInfo: a hotspot of a session: its field and the document ranges it fills.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public class HotspotInfo
  {
    public HotspotInfo(TemplateField field, DocumentRange[] ranges)
    {
      Field = field;
      Ranges = ranges;
    }

    public TemplateField Field { get; }
    public DocumentRange[] Ranges { get; }
  }
}
