// Stand-in for the vendor platform's IArcitectureViewGraph: the part of an architecture graph that a
// diagram shows.
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public interface IArcitectureViewGraph : IProjectModelGraph
  {
    /// <summary>What the other view shows that this one does not, and what it no longer shows.</summary>
    GraphDiff GetDiff(IArcitectureViewGraph newView);
  }
}
