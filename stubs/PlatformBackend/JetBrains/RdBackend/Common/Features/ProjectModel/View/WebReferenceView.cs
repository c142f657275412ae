// Stand-in for the vendor platform's WebReferenceView: a web reference of a project in the IDE's project view, by its folder.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View
{
  public class WebReferenceView
  {
    public WebReferenceView(IProjectFolder projectFolder) => ProjectFolder = projectFolder;

    public IProjectFolder ProjectFolder { get; }
  }
}
