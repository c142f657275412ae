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
    private readonly RdProjectItemIdentity myExistingReference;

    /// <summary>With an existing reference's identity, that item is replaced instead of a second one added.</summary>
    public MsBuildAddOrUpdateReference(ISolution solution, IProject project, List<RdItemMetadata> metadata, MsBuildProjectModelSession session,
      RdProjectItemIdentity existingReference = null)
    {
      myProject = project;
      myMetadata = metadata;
      mySession = session;
      myExistingReference = existingReference;
    }

    /// <summary>Adds a reference to the assembly file, named by its assembly name (the file's name where none is given), with its
    /// path relative to the project as the hint path.</summary>
    public void AddAssemblyReference(JetBrains.Metadata.Utils.AssemblyNameInfo assemblyNameInfo, JetBrains.Util.VirtualFileSystemPath path, string knownPublicKeyToken)
    {
      var mark = myProject.GetProjectMark();
      if (myExistingReference != null) mySession.RemoveItem(mark, myExistingReference);
      var hintPath = new RdItemMetadata("HintPath", Path.GetRelativePath(myProject.Location.FullPath, path.FullPath));
      mySession.AddItem(mark, "Reference", assemblyNameInfo?.ToString() ?? path.NameWithoutExtension, new List<RdItemMetadata>(myMetadata) { hintPath });
    }

    /// <summary>Adds the reference by the referenced project file's path relative to the referencing one.</summary>
    public void AddProjectReference(IProject referencedProject)
    {
      var relative = Path.GetRelativePath(myProject.Location.FullPath, referencedProject.ProjectFileLocation.FullPath);
      mySession.AddItem(myProject.GetProjectMark(), "ProjectReference", relative, myMetadata);
    }
  }
}
