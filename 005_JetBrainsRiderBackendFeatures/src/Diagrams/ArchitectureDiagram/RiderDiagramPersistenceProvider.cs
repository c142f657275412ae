/*
 * Saves an architecture graph to an XML file and loads one back, returning the graph together with
 * the file's name.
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
            // A path that cannot be parsed gives an empty path, and the save is then skipped
            // without an error.
            var filePath = path.ParseVirtualPathSafe(InteractionContext.SolutionContext);
            if (!filePath.IsEmpty)
            {
                myGraphPersistence.WriteToXml(filePath, persistentGraph);
            }
        }

        public (IArchitecturePersistentGraph, string) ReadGraph(string path)
        {
            var filePath = FileSystemPath.TryParse(path);
            // Unlike saving, an unparseable path on load throws.
            if (filePath.IsEmpty)
                throw new InvalidPathException("Diagram file for path " + path + " is not found");
            // With a null XmlResolver, the loader does not fetch external entities or DTDs.
            var xmlDocument = new System.Xml.XmlDocument { XmlResolver = null };
            xmlDocument.Load(path);
            var graph = myGraphPersistence.ReadGraphFromXml(xmlDocument);
            return (graph, filePath.Name);
        }
    }
}
