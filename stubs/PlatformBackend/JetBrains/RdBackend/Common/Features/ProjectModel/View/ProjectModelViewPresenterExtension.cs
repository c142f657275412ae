// Stand-in for the vendor platform's ProjectModelViewPresenterExtension: a shell component that adds
// a named value to a project's item of the IDE's project view.
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View
{
  public abstract class ProjectModelViewPresenterExtension
  {
    /// <summary>The value to add to the project's item, if this extension has one.</summary>
    public virtual bool TryAddUserData(IProjectMark projectMark, IProject project, out string name, out string value)
    {
      name = null;
      value = null;
      return false;
    }

    /// <summary>The value to add to a folder's item, if this extension has one.</summary>
    public virtual bool TryAddUserData(IProjectFolder projectFolder, out string name, out string value)
    {
      name = null;
      value = null;
      return false;
    }

    /// <summary>The value to add to a file's item, if this extension has one.</summary>
    public virtual bool TryAddUserData(IProjectFile projectFile, out string name, out string value)
    {
      name = null;
      value = null;
      return false;
    }
  }
}
