// Stand-in for the vendor platform's ProjectModelViewPresenter: how the IDE's project view shows a
// project's file or folder: under its name (or the caption given), leading to its location (or the
// one given).
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View
{
  [SolutionComponent]
  public class ProjectModelViewPresenter
  {
    public RdProjectModelItemDescriptor PresentProjectFile(IProjectFile projectFile, string caption, RdProjectModelItemLocation location, bool autoExpand = false) =>
      new RdProjectFileDescriptor(caption ?? projectFile.Name, location ?? new RdCustomLocation(projectFile.Location.FullPath), autoExpand);

    public RdProjectModelItemDescriptor PresentProjectFolder(IProjectFolder projectFolder, string caption, RdProjectModelItemLocation location, bool autoExpand = false) =>
      new RdProjectFolderDescriptor(caption ?? projectFolder.Name, location ?? new RdCustomLocation(projectFolder.Location.FullPath), autoExpand);
  }
}
