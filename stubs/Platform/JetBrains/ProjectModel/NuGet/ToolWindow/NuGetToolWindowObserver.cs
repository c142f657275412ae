// Stand-in for the vendor platform's NuGetToolWindowObserver: what the NuGet tool window shows now
// (whether its folders tab is active).
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.NuGet.ToolWindow
{
  public class NuGetToolWindowObserver
  {
    public NuGetToolWindowObserver(Lifetime lifetime) { }

    public IViewableProperty<bool> FolderTabIsActive { get; } = new ViewableProperty<bool>(false);

    public void SetFolderTabIsActive(bool isActive) => FolderTabIsActive.Value = isActive;
  }
}
