// Stand-in for the vendor platform's WebReferenceItemView: a file or folder of a web reference in the IDE's project view.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.WebReferences
{
  public class WebReferenceItemView
  {
    public WebReferenceItemView(IProjectItem projectItem) => ProjectItem = projectItem;

    public IProjectItem ProjectItem { get; }
  }
}
