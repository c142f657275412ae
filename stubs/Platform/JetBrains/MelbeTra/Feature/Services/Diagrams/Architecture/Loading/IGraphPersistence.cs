// Stand-in for the vendor platform's IGraphPersistence: writes an architecture graph to a file and reads it back.
using System.Xml;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Loading
{
  public interface IGraphPersistence
  {
    void WriteToXml(VirtualFileSystemPath path, IArchitecturePersistentGraph graph);
    IArchitecturePersistentGraph ReadGraphFromXml(XmlDocument document);
  }
}
