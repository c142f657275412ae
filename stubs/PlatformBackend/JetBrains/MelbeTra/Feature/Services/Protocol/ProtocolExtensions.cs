// Stand-in for the vendor platform's ProtocolExtensions: the key under which a product that
// publishes its solution to the other side itself puts that protocol solution on the solution.
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Protocol
{
  public static class ProtocolExtensions
  {
    public static readonly Key<Solution> ProtocolSolutionKey = new Key<Solution>("ProtocolSolution");
  }
}
