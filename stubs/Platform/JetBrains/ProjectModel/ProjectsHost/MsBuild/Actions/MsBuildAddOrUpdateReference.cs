// Stand-in for the vendor platform's MsBuildAddOrUpdateReference: adds a reference to a project to
// a project file, with the given metadata.
using System.Collections.Generic;
using System.IO;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Actions
{
  public sealed class MsBuildAddOrUpdateReference
  {
    private readonly IProject myProject;
    private readonly List<RdItemMetadata> myMetadata;
    private readonly MsBuildProjectModelSession mySession;

    public MsBuildAddOrUpdateReference(ISolution solution, IProject project, List<RdItemMetadata> metadata, MsBuildProjectModelSession session)
    {
      myProject = project;
      myMetadata = metadata;
      mySession = session;
    }

    /// <summary>Adds the reference by the referenced project file's path relative to the referencing one.</summary>
    public void AddProjectReference(IProject referencedProject)
    {
      var relative = Path.GetRelativePath(myProject.Location.FullPath, referencedProject.ProjectFileLocation.FullPath);
      mySession.AddItem(myProject.GetProjectMark(), "ProjectReference", relative, myMetadata);
    }
  }
}
