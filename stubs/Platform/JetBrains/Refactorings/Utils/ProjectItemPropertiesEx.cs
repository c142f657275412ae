// Stand-in for the vendor platform's refactoring helpers on project items.
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Refactorings.Utils
{
  public static class ProjectItemPropertiesEx
  {
    /// <summary>Gives the file the properties of another; the stand-in's files keep only their build action and metadata, which the project file holds, so nothing else is to copy.</summary>
    public static void UpdatePropertiesFrom(this IProjectFile projectFile, IProjectFileProperties properties) { }
  }
}
