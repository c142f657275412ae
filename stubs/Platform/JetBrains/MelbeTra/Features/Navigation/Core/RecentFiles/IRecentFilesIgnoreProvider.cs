// Stand-in for the vendor platform's IRecentFilesIgnoreProvider: files that the recent files leave out.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.Navigation.Core.RecentFiles
{
  public interface IRecentFilesIgnoreProvider
  {
    bool IsIgnored(IProjectFile file);
  }
}
