// Stand-in for the vendor platform's RecentlyViewedMethods: the methods the user viewed last.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.Navigation.Core.RecentFiles
{
  [SolutionComponent]
  public class RecentlyViewedMethods
  {
  }
}
