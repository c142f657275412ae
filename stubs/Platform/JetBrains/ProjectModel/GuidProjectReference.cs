// Stand-in for the vendor platform's GuidProjectReference: a project's reference to another project
// of the solution, by the other project's guid.
using System;

namespace JetBrains.ProjectModel
{
  public abstract class GuidProjectReference
  {
    public abstract Guid ReferencedProjectGuid { get; }
  }
}
