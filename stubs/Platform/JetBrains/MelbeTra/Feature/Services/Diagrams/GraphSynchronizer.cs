// Stand-in for the vendor platform's GraphSynchronizer: the solution's diagrams, bound anew to the
// solution each time its project model tells of a change.
using System.Collections.Generic;
using JetBrains.Application.changes;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams
{
  [SolutionComponent]
  public class GraphSynchronizer
  {
    private readonly List<IBindableGraphDescriptor> myDescriptors = new List<IBindableGraphDescriptor>();

    public GraphSynchronizer(Lifetime lifetime, ISolution solution, ChangeManager changeManager)
    {
      changeManager.Changed2.Advise(lifetime, args =>
      {
        if (args.ChangeMap.GetChange<ProjectModelChange>(solution) == null) return;
        List<IBindableGraphDescriptor> descriptors;
        lock (myDescriptors) descriptors = new List<IBindableGraphDescriptor>(myDescriptors);
        foreach (var descriptor in descriptors) descriptor.RebindToSolution(solution);
      });
    }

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
