// Stand-in for the vendor platform's project of the solution's miscellaneous files (those of no project).
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IMiscFilesProject
  {
    IEnumerable<IProjectItem> FindProjectItemsByLocation(VirtualFileSystemPath location);
  }
}
