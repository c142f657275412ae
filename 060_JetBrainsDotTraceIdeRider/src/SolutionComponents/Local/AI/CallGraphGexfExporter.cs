/*
 * Serializes a CallGraph into a GEXF 1.2 XML document held in a string. ToGexf first writes an
 * element for every node, then an element for each node's outgoing edges, and wraps both inside a
 * fixed header. That header declares the three node attributes the node elements fill: OwnTime,
 * TotalTime and Inlined. Method names pass through EscapeXml so generic brackets or quotes in them
 * cannot break the markup.
 */
using System;
using System.Linq;
using System.Text;
using JetBrains.Build.Running.Storage;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public static class CallGraphGexfExporter
  {
    /// <summary>
    /// "&amp;" must be replaced first: otherwise the ampersands added by later replacements would
    /// be escaped again, turning "&lt;" into "&amp;amp;lt;" instead of "&amp;lt;".
    /// </summary>
    private static string EscapeXml(string text)
    {
      return text
        .Replace("&", "&amp;")
        .Replace("<", "&lt;")
        .Replace(">", "&gt;")
        .Replace("\"", "&quot;")
        .Replace("'", "&apos;");
    }
    
    /// <summary>
    /// Times are integer-divided by 10,000, so 123456 becomes 12. Inlined holds at most the first
    /// 20 inlined callees, each written as "name-own-total" and joined by a comma plus the
    /// character reference "&amp;#10;", which puts a line break inside the attribute value.
    /// </summary>
    private static string ToGefx(CallGraphNode node)
    {
      var label = EscapeXml(node.Fqn.ToString());

      return $"<node id=\"{node.Fuid}\" label=\"{label}\">" +
             $" <attvalues>" +
             $"   <attvalue for=\"OwnTime\" value=\"{node.RunningOwnTime / 10_000}\"/>" +
             $"   <attvalue for=\"TotalTime\" value=\"{node.RunningTotalTime / 10_000}\"/>" +
             $"   <attvalue for=\"Inlined\" value=\"{ string.Join(",&#10;", node.InlinedNodes.Take(20).Select(f => $"{EscapeXml(f.Fqn.ToString())}-{f.RunningOwnTime / 10_000}-{f.RunningTotalTime / 10_000}")) }\"/>" +
             $" </attvalues>" +
             $"</node>\n";
    }
    
    private static string ToGefx(DirectedGraphWithEdges<CallGraphNode, CallGraphEdge>.Edge edge)
    {
      // The edge id joins source and target ids with an underscore, e.g. 5_9 for an edge from node
      // 5 to node 9.
      return $"<edge id=\"{edge.From.Fuid}_{edge.To.Fuid}\" source=\"{edge.From.Fuid}\" target=\"{edge.To.Fuid}\">" +
             $" <attvalues>" +
             $" </attvalues>" +
             $"</edge>";
    }
    
    public static string ToGexf(this CallGraph graph)
    {
      var nodes = new StringBuilder();
      foreach (var valueNode in graph.Nodes)
      {
        nodes.AppendLine(ToGefx(valueNode));
      }

      var edges = new StringBuilder();
      foreach (var fromNode in graph.Nodes)
      {
        foreach (var edge in graph.OutgoingEdges(fromNode))
        {
          edges.AppendLine(ToGefx(edge));
        }
      }

      // The node and edge builders are turned into strings by the concatenation and placed between
      // the nodes and edges tags.
      return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
             "<gexf xmlns=\"http://gexf.net/1.2\" version=\"1.2\">\r\n" +
             "    <meta lastmodifieddate=\"2009-03-20\">\r\n" +
             "        <creator>Gexf.net</creator>\r\n" +
             "        <description>A hello world! file</description>\r\n" +
             "    </meta>\r\n" +
             "    <graph mode=\"static\" defaultedgetype=\"directed\">\r\n" +
             "    <attributes class=\"node\" mode=\"static\">\r\n" +
             "      <attribute id=\"OwnTime\" title=\"OwnTime\" type=\"integer\"/>\r\n" +
             "      <attribute id=\"TotalTime\" title=\"TotalTime\" type=\"integer\"/>\r\n" +
             "      <attribute id=\"Inlined\" title=\"Inlined\" type=\"liststring\"/>\r\n" +
             "    </attributes>\r\n" +
             "    <attributes class=\"edge\" mode=\"static\">\r\n" +
             "    </attributes>\r\n" +
             "        <nodes>\r\n" + (nodes       + "</nodes>\r\n        <edges>\r\n" + edges) + "      </edges>\r\n" +
             "    </graph>\r\n" +
             "</gexf>";
    }
  }
}
