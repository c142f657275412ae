// Stand-in for the vendor platform's IEditProjectPropertiesTabGroup: a group of tabs of a project's
// properties, as the IDE gets it.
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects
{
  public interface IEditProjectPropertiesTabGroup
  {
    RdEditProjectPropertyTabGroup Model { get; }
  }
}
