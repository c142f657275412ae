// Stand-in for the vendor platform's SolutionFolderDefinition: a solution folder's entry of a
// solution file, told by its project-type GUID.
using System;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions
{
  public static class SolutionFolderDefinition
  {
    public static readonly Guid TypeGuid = ProjectTypesGuid.SolutionFolder;
  }
}
