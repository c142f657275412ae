/*
 * Writes and reads architecture diagrams as XML through an injected graph persistence service.
 * Saving silently skips paths that do not parse. Loading throws InvalidPathException for an
 * unparsable path, and otherwise returns the graph together with the file name.
 */
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Loading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
  public class RiderDiagramPersistenceProvider
  {
    private readonly IGraphPersistence myGraphPersistence;

    public RiderDiagramPersistenceProvider(IGraphPersistence graphPersistence)
    {
      myGraphPersistence = graphPersistence;
    }

    public void PersistGraph(IArchitecturePersistentGraph persistentGraph, string path)
    {
      // The path is resolved in solution context, and an empty result means nothing is written.
      var filePath = path.ParseVirtualPathSafe(InteractionContext.SolutionContext);
      if (!filePath.IsEmpty)
      {
        myGraphPersistence.WriteToXml(filePath, persistentGraph);
      }
    }

    public (IArchitecturePersistentGraph graph, string filename) ReadGraph(string path)
    {
      var file = FileSystemPath.TryParse(path);
      if (file.IsEmpty)
        throw new InvalidPathException($"Diagram file for path {path} is not found");

      // A null XmlResolver stops loading from resolving external resources such as DTDs or
      // entities.
      var xmlDoc = new System.Xml.XmlDocument { XmlResolver = null };
      xmlDoc.Load(path);
      // Only the file name, not the full path, is returned with the graph.
      return (myGraphPersistence.ReadGraphFromXml(xmlDoc), file.Name);
    }
  }
}
