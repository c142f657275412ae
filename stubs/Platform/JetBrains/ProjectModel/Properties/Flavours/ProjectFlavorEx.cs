// Stand-in for the vendor platform's test of a project's flavours: the project-type GUIDs that its
// project file lists (ProjectTypeGuids).
using System;
using System.Linq;

namespace JetBrains.ProjectModel.Properties.Flavours
{
  public static class ProjectFlavorEx
  {
    public static bool HasFlavour<T>(this IProject project) where T : ProjectFlavor, new()
    {
      var guids = project.GetUniqueRequestedProjectProperty(ProjectTypeGuidsRequest.Property) ?? "";
      var flavor = new T().FlavorGuid;
      return guids.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        .Any(text => Guid.TryParse(text, out var guid) && guid == flavor);
    }
  }
}
