// Stand-in for the vendor platform's ProjectItemChange: the change of a file or folder, with the
// location it had before a move.
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public class ProjectItemChange : ProjectModelChange
  {
    public ProjectItemChange(IProjectItem item, ProjectModelChangeType changeType, VirtualFileSystemPath oldLocation = null) : base(item, changeType)
    {
      OldLocation = oldLocation;
    }

    public VirtualFileSystemPath OldLocation { get; }
  }
}
