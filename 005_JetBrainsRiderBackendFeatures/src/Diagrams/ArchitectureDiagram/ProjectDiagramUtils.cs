/*
 * Computes the difference between two architecture view graphs and adds extra elements to the new
 * set so that new nodes arrive with their context. For each newly added node, its incoming and
 * outgoing edges that exist in the new view are added, as is the group that contains the new
 * element.
 */
using System.Linq;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Utils;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
  public static class ProjectDiagramUtils
  {
    public static GraphDiff GetDiff(IArcitectureViewGraph oldView, IArcitectureViewGraph newView)
    {
      var diff = ProjectModelGraphUtils.GetDiff(oldView, newView);

      // Iterates over a copy made by ToList because the loop appends to NewElements. Elements
      // appended during the loop are not revisited.
      foreach (var newElement in diff.NewElements.ToList())
      {
        if (newElement is IDiagramGraphNode node)
        {
          diff.NewElements.AddRange(node.Incoming.Where(x => newView.Edges.Contains(x)));
          diff.NewElements.AddRange(node.Outgoing.Where(x => newView.Edges.Contains(x)));
        }

        // Only the first group whose nested elements contain this element is added.
        var gr = newView.GroupNodes.FirstOrDefault(x => x.NestedElements.Contains(newElement));
        if (gr != null)
          diff.NewElements.Add(gr);
      }
      return diff;
    }
  }
}
