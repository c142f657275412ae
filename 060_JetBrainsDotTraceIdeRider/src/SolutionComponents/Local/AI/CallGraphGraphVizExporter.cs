/*
 * Writes a CallGraph as GraphViz DOT text: one statement per node, labelled with its method name
 * and its raw running own and total times on a second line, then one arrow per outgoing neighbour.
 * Unlike the GEXF export, names are not escaped and times are not scaled.
 */
using System.Text;
using JetBrains.Build.Running.Storage;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public static class CallGraphGraphVizExporter
  {
    public static string ToGraphViz(this CallGraph graph)
    {
      var sb = new StringBuilder();
      
      // "{{" in an interpolated string yields a single brace.
      sb.AppendLine($@"digraph my {{");
      
      foreach (var valueNode in graph.Nodes)
      {
        sb.AppendLine($"{valueNode.Fuid} [label=\"{valueNode.Fqn}\\n{valueNode.RunningOwnTime}, {valueNode.RunningTotalTime}\"]");
      }
      
      foreach (var fromNode in graph.Nodes)
      {
        foreach (var outgoingNode in graph.Outgoing(fromNode))
        {
          sb.AppendLine($"{fromNode.Fuid} -> {outgoingNode.Fuid}");
        }
      }
      
      sb.AppendLine("}");
      
      return sb.ToString();
    }
  }
}
