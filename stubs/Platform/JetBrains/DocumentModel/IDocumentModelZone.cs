// Stand-in for the vendor platform's IDocumentModelZone: the zone of the document model.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DocumentModel
{
  [ZoneDefinition]
  public interface IDocumentModelZone : IZone
  {
  }
}
