// Stand-in for the vendor platform's ProjectReferencesDescriptor: the references of a project that a
// references builder tells.
using System.Collections.Generic;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Update
{
  public sealed class ProjectReferencesDescriptor : IProjectReferencesDescriptor
  {
    public ProjectReferencesDescriptor(IReadOnlyList<Pair<IProjectReferenceDescriptor, IProjectReferenceProperties>> references) { References = references; }

    public IReadOnlyList<Pair<IProjectReferenceDescriptor, IProjectReferenceProperties>> References { get; }
  }
}
