// Stand-in for the vendor platform's WebReferenceFolderView: the folder of a project's web references in the IDE's project view.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.WebReferences
{
  public class WebReferenceFolderView
  {
    public WebReferenceFolderView(IProject project) => Project = project;

    public IProject Project { get; }
  }
}
