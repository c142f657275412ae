// Stand-in for the vendor platform's ProjectReferencesCoupling: how much a project uses each project it references.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core
{
  public class ProjectReferencesCoupling
  {
    public ProjectReferencesCoupling(IProject owner, IDictionary<IProject, int> referencesWeight)
    {
      Owner = owner;
      ReferencesWeight = referencesWeight;
    }

    public IProject Owner { get; }
    public IDictionary<IProject, int> ReferencesWeight { get; }
  }
}
