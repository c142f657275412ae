// Stand-in for the vendor platform's GraphSynchronizer: the solution's diagrams that are bound anew
// when its projects change (the stand-in project model reports no change of a loaded solution).
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams
{
  [SolutionComponent]
  public class GraphSynchronizer
  {
    private readonly List<IBindableGraphDescriptor> myDescriptors = new List<IBindableGraphDescriptor>();

    public void Subscribe(IBindableGraphDescriptor descriptor)
    {
      lock (myDescriptors) myDescriptors.Add(descriptor);
    }

    public void UnSubscribe(IBindableGraphDescriptor descriptor)
    {
      lock (myDescriptors) myDescriptors.Remove(descriptor);
    }
  }
}
