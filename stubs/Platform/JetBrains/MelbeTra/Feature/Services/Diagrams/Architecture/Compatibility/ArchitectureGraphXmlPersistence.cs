// Stand-in for the vendor platform's persistence of architecture graphs: a graph's projects (by name)
// and references, written to an XML file and read back unbound.
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Loading;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Compatibility
{
  [ShellComponent]
  public class ArchitectureGraphXmlPersistence : IGraphPersistence
  {
    public void WriteToXml(VirtualFileSystemPath path, IArchitecturePersistentGraph graph) =>
      new XElement("ArchitectureGraph",
        graph.Nodes.Select(node => new XElement("Node", new XAttribute("Name", node.Name))),
        graph.Edges.Select(edge => new XElement("Edge", new XAttribute("Source", edge.Source.Name), new XAttribute("Target", edge.Target.Name))))
        .Save(path.FullPath);

    public IArchitecturePersistentGraph ReadGraphFromXml(XmlDocument document)
    {
      var graph = new ArchitecturePersistentGraph();
      var root = XElement.Parse(document.OuterXml);
      var nodes = root.Elements("Node").Select(node => (string)node.Attribute("Name")).Distinct().ToDictionary(name => name, name => graph.AddNode(name, null));
      foreach (var edge in root.Elements("Edge"))
        if (nodes.TryGetValue((string)edge.Attribute("Source"), out var source) && nodes.TryGetValue((string)edge.Attribute("Target"), out var target))
          graph.AddEdge(source, target);
      return graph;
    }
  }
}
