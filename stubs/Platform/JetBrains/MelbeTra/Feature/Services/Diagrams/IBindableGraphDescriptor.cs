// Stand-in for the vendor platform's IBindableGraphDescriptor: a diagram whose graph is bound anew
// when the solution's projects change.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams
{
  public interface IBindableGraphDescriptor
  {
    void RebindToSolution(ISolution solution);
  }
}
