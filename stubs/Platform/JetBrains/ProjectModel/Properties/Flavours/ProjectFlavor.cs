// Stand-in for the vendor platform's project flavours: a kind of project that a project-type GUID
// of the project file marks.
using System;

namespace JetBrains.ProjectModel.Properties.Flavours
{
  public abstract class ProjectFlavor
  {
    public abstract Guid FlavorGuid { get; }
  }
}
